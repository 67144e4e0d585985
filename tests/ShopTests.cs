/*
 * Exercises the shop through the menu and a level: switching tabs, buying items with coins kept in
 * PlayerPrefs, buying coin packs through the purchasing flow, and the scroll buttons that tween
 * each tab's list. OpenShop takes the shop from MenuControl, initialises it with a tab index and
 * advances one frame before any assertion. Tests seed PlayerPrefs before loading, so counts and
 * coin labels start from known values.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests : Play
{
    /// <summary>
    /// Type 0 opens the item tab and type 1 the pack tab, as the toggles and panels checked below
    /// show.
    /// </summary>
    static ShopControl OpenShop(int type)
    {
        ShopControl shop = MenuControl.Instance.Shop;
        shop.Init(type);
        Host.Frames(1);
        return shop;
    }

    [Fact]
    public void Shop()
    {
        // With 250 coins, item 3, which costs 250, is just affordable and leaves 0; item 1 shows a
        // price of 150 and the stored magnet count of 2.
        PlayerPrefs.SetInt("coin", 250);
        PlayerPrefs.SetInt("magnet", 2);
        ToMenu();
        ShopControl shop = OpenShop(0);
        Assert.True(Shown("Shop") && Shown("ItemPanel"));
        Assert.False(Shown("IapPanel"));
        Assert.True(shop.toggles[0].isOn);
        Assert.Equal("Magnet", shop.itemUI[1].txtName.text);
        Assert.Equal("150", shop.itemUI[1].txtPrice.text);
        Assert.Equal("2", shop.itemUI[1].txtCount.text);
        Assert.Equal("magnet", shop.itemUI[1].imgIcon.sprite.name);
        // Pack index 1 is the 5000-coin pack that CoinPackThroughIap buys.
        Assert.Equal("5000", shop.iapUI[1].txtCoin.text);
        Assert.Equal("pack_big", shop.iapUI[1].imgIcon.sprite.name);

        shop.ChoseTab(1);
        Assert.True(Shown("IapPanel"));
        Assert.False(Shown("ItemPanel"));
        shop.ChoseTab(0);
        Assert.True(Shown("ItemPanel"));

        // A buy updates the item count and both coin labels, and plays the button clip as the last
        // output line.
        shop.itemUI[3].Buy();
        Assert.Equal(0, PlayerPrefs.GetInt("coin"));
        Assert.Equal(1, PlayerPrefs.GetInt("revertbullet"));
        Assert.Equal("1", shop.itemUI[3].txtCount.text);
        Assert.Equal("0", Text("Coin"));
        Assert.Equal("0", Text("ShopCoin"));
        Assert.False(Shown("NeedGold"));
        Assert.Equal("sound: Button", Host.output.Last());

        shop.CloseShop();
        Assert.False(Shown("Shop"));
        // Opening again with type 1 selects the pack tab and turns its toggle on.
        shop.Init(1);
        Assert.True(Shown("IapPanel"));
        Assert.True(shop.toggles[1].isOn);
        Assert.False(Shown("ItemPanel"));
    }

    [Fact]
    public void ScrollTweens()
    {
        ToMenu();
        ShopControl shop = OpenShop(0);
        shop.NextItem(0);
        Host.Frames(1);
        Assert.False(shop.isFinish1);
        // After six frames the first list is mid-tween, between 0.3 and 0.7.
        shop.NextItem(1);
        Host.Frames(6);
        Assert.InRange(shop.scrollRect[0].normalizedPosition.x, 0.3f, 0.7f);
        // Within 0.2 s the first list settles at x 1 with isFinish1 false, and a further pair of
        // calls brings it to x 0 within 0.25 s.
        shop.NextItem(0);
        Host.Seconds(0.2f);
        Assert.Equal(new Vector2(1, 0), shop.scrollRect[0].normalizedPosition);
        Assert.False(shop.isFinish1);
        shop.NextItem(1);
        Assert.False(shop.isFinish1);
        shop.NextItem(0);
        Host.Seconds(0.25f);
        Assert.Equal(new Vector2(0, 0), shop.scrollRect[0].normalizedPosition);

        // The pack list moves in steps of 0.5: one NextItem1(1) reaches 0.5, then a 1 and a 0
        // leave it at 1, and a final pair returns it to 0.5.
        shop.ChoseTab(1);
        shop.NextItem1(1);
        Host.Seconds(0.15f);
        Assert.Equal(new Vector2(0.5f, 0), shop.scrollRect[1].normalizedPosition);
        shop.NextItem1(1);
        shop.NextItem1(0);
        Host.Seconds(0.15f);
        Assert.Equal(new Vector2(1, 0), shop.scrollRect[1].normalizedPosition);
        shop.NextItem1(1);
        Assert.False(shop.isFinish2);
        shop.NextItem1(0);
        Host.Seconds(0.15f);
        Assert.Equal(new Vector2(0.5f, 0), shop.scrollRect[1].normalizedPosition);
        Assert.False(shop.isFinish2);
    }

    [Fact]
    public void TooFewCoinsOpensNeedGold()
    {
        // 249 is one short of the 250-coin item, so the buy opens NeedGold and changes no stored
        // value.
        PlayerPrefs.SetInt("coin", 249);
        ToMenu();
        ShopControl shop = OpenShop(0);
        shop.itemUI[3].Buy();
        Assert.True(Shown("NeedGold"));
        Assert.Equal(249, PlayerPrefs.GetInt("coin"));
        Assert.Equal(0, PlayerPrefs.GetInt("revertbullet"));
        Assert.Equal("0", shop.itemUI[3].txtCount.text);
        shop.CloseNeedGold();
        Assert.False(Shown("NeedGold"));

        shop.itemUI[3].Buy();
        // CallNeedGold hides the popup and switches to the pack tab.
        shop.CallNeedGold();
        Assert.False(Shown("NeedGold"));
        Assert.True(Shown("IapPanel") && shop.toggles[1].isOn);
        Assert.False(Shown("ItemPanel"));

        shop.ChoseTab(0);
        // Item 0 costs 100, so from 249 two buys leave 49, and a third buy opens NeedGold.
        shop.itemUI[0].Buy();
        shop.itemUI[0].Buy();
        Assert.False(Shown("NeedGold"));
        shop.itemUI[0].Buy();
        Assert.Equal(49, PlayerPrefs.GetInt("coin"));
        Assert.Equal(2, PlayerPrefs.GetInt("bouncingboot"));
        Assert.True(Shown("NeedGold"));
        Assert.Equal("49", Text("Coin"));
    }

    [Fact]
    public void CoinPackThroughIap()
    {
        PlayerPrefs.SetInt("coin", 20);
        ToMenu();
        ShopControl shop = OpenShop(1);
        // Pack 0 is declined, so the coins stay at 20; once paid is set, pack 1 adds 5000 for a
        // total of 5020.
        shop.iapUI[0].Buy();
        Host.Frames(2);
        Assert.Contains("log: OnPurchaseFailed: coin1000 PaymentDeclined", Host.output);
        Assert.Equal(20, PlayerPrefs.GetInt("coin"));
        Assert.Equal("20", Text("Coin"));

        StoreStandIn.paid = true;
        shop.iapUI[1].Buy();
        Host.Frames(2);
        Assert.Equal(5020, PlayerPrefs.GetInt("coin"));
        Assert.Equal("5020", Text("ShopCoin"));
    }

    [Fact]
    public void BuyBoosterInLevel()
    {
        PlayerPrefs.SetInt("coin", 300);
        ToLevel(0);
        UIControl ui = Find<UIControl>();
        ui.GotoShop();
        Host.Frames(1);
        // Item 2 costs 200: 300 coins leave 100, which the level label shows padded to six digits,
        // and a second buy opens NeedGold without charging.
        ui.shop.itemUI[2].Buy();
        Assert.Equal(100, PlayerPrefs.GetInt("coin"));
        Assert.Equal(1, PlayerPrefs.GetInt("stardirection"));
        Assert.Equal("000100", ui.txtCoin.text);
        ui.shop.itemUI[2].Buy();
        Assert.True(ui.shop.NeedGold.activeInHierarchy);
        Assert.Equal(100, PlayerPrefs.GetInt("coin"));
    }
}
