/*
 * Exercises the menu scene as a player would, with PlayerPrefs as the saved state. Every test
 * reaches the menu from the splash scene through ToMenu, often after seeding keys such as coin,
 * unlocklevel, selectlevel, daily, gift and datalevelN. It then calls the handlers the buttons
 * would call and checks which objects are shown, their texts, the prefs written and the
 * Host.output log. Reload rebuilds the Menu scene so prefs changed mid-test take effect. Ads and
 * purchases are steered by Host.online and StoreStandIn.paid, and date-based rewards are checked
 * against DateTime.UtcNow.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MenuTests : Play
{
    static MenuControl Menu => Find<MenuControl>();

    /// <summary>
    /// Used after changing prefs the menu reads when it starts, so the rebuilt screen reflects
    /// them.
    /// </summary>
    static void Reload()
    {
        Host.Load("Menu");
        Host.Frames(1);
    }

    static string Sprite(UnityEngine.UI.Image image)
    {
        return image.sprite.name;
    }

    [Fact]
    public void CoinsAndRemoveAdsButton()
    {
        PlayerPrefs.SetInt("coin", 350);
        ToMenu();
        Assert.Equal("350", Text("Coin"));
        Assert.Equal("350", Text("ShopCoin"));
        Assert.NotNull(Obj("RemoveAds"));

        PlayerPrefs.SetInt("removeads", 1);
        Reload();
        Assert.Null(Obj("RemoveAds"));
    }

    [Fact]
    public void DailyReward()
    {
        // Unlocking level index 1 makes the daily reward due, but the promotion panel opens first
        // and Daily stays hidden until it is closed.
        PlayerPrefs.SetInt("unlocklevel", 1);
        ToMenu();
        Assert.True(Shown("MoreGame"));
        Assert.False(Shown("Daily"));
        Menu.CloseMoreGame();
        Assert.True(Shown("Daily"));
        Assert.True(Shown("CollectInvi") && Shown("X2"));
        Assert.False(Shown("CollectActive"));

        // Collecting without the ad puts 100 coins in prefs at once, while the Coin label catches
        // up about a second later; the claim is stamped with today's UTC date.
        Menu.CollectInvi();
        Assert.Equal(100, PlayerPrefs.GetInt("coin"));
        Assert.False(Shown("Daily"));
        Host.Seconds(1.05f);
        Assert.Equal("100", Text("Coin"));
        Assert.Equal(DateTime.UtcNow.Date, Convert.ToDateTime(PlayerPrefs.GetString("daily")).Date);

        // A stamp from yesterday makes the reward due again; two frames and a second after the
        // doubled offer, it shows 200 and swaps the buttons, and collecting it takes 100 to 300.
        PlayerPrefs.SetString("daily", DateTime.UtcNow.AddDays(-1).ToString());
        Reload();
        Menu.CloseMoreGame();
        Menu.CallX2();
        Host.Frames(2);
        Host.Seconds(1.05f);
        Assert.Equal("200", Text("CoinBonus"));
        Assert.True(Shown("CollectActive"));
        Assert.False(Shown("CollectInvi") || Shown("X2"));
        Menu.CollectX2();
        Assert.Equal(300, PlayerPrefs.GetInt("coin"));
        Assert.False(Shown("Daily"));
        Host.Seconds(1.05f);
        Assert.Equal("300", Text("Coin"));
    }

    [Fact]
    public void GiftCoins()
    {
        ToMenu();
        Assert.False(Shown("Gift"));
        // Two frames later the gift has paid 200 coins and stored an end time six hours ahead,
        // which the TimeBonus label counts down; a second request meanwhile shows ComeBack and
        // pays nothing.
        Menu.ShowCoinGift();
        Host.Frames(2);
        Assert.True(Shown("Gift"));
        Assert.Equal("06:00:00", Text("TimeBonus"));
        Assert.Equal(200, PlayerPrefs.GetInt("coin"));
        double hours = (Convert.ToDateTime(PlayerPrefs.GetString("gift")) - DateTime.UtcNow).TotalHours;
        Assert.InRange(hours, 5.99, 6.0);
        Host.Seconds(1.05f);
        Assert.Equal("05:59:59", Text("TimeBonus"));
        Assert.Equal("200", Text("Coin"));

        Menu.ShowCoinGift();
        Host.Frames(2);
        Assert.True(Shown("ComeBack"));
        Assert.Equal(200, PlayerPrefs.GetInt("coin"));
    }

    [Fact]
    public void WithThePartnerAppInstalledTheDailyRewardComesWithoutThePromotion()
    {
        android.content.pm.PackageManager.installed.Add("com.example.partnerapp");
        PlayerPrefs.SetInt("unlocklevel", 1);
        ToMenu();
        Assert.True(Shown("Daily"));
        Assert.False(Shown("MoreGame"));
    }

    [Fact]
    public void PromotionAndStoreLinks()
    {
        ToMenu();
        Assert.True(Shown("MoreGame"));
        // Exactly one of the two banners is shown, since their two visibility flags must differ.
        Assert.NotEqual(Shown("Banner1"), Shown("Banner2"));
        Menu.ClickMoreGame();
        Assert.Equal("url: market://details?id=com.example.partnerapp", Host.output.Last());
        Menu.Reate();
        Assert.Equal("url: market://details?id=com.example.mainapp", Host.output.Last());
        Menu.CloseMoreGame();
        Assert.False(Shown("MoreGame"));
    }

    [Fact]
    public void RemoveAds()
    {
        ToMenu();
        // Before StoreStandIn.paid is set the purchase is expected to be declined: the failure is
        // logged, removeads stays 0 and the button remains.
        Menu.BuyRemove();
        Host.Frames(2);
        Assert.Contains("log: OnPurchaseFailed: removeads PaymentDeclined", Host.output);
        Assert.Equal(0, PlayerPrefs.GetInt("removeads"));
        Assert.NotNull(Obj("RemoveAds"));

        StoreStandIn.paid = true;
        Menu.BuyRemove();
        Host.Frames(2);
        Assert.Equal(1, PlayerPrefs.GetInt("removeads"));
        AdsControl.Instance.LoadAdsInter("game_play");
        AdsControl.Instance.ShowAdsInter("game_play");
        Host.Frames(3);
        Assert.False(AdsControl.Instance.isLoadedAds);
        Assert.DoesNotContain("log: Interstitial ad shown: game_play", Host.output);
        Reload();
        Assert.Null(Obj("RemoveAds"));
    }

    [Fact]
    public void LevelSelect()
    {
        // Index 11, labelled 12, is both the highest unlocked and the selected level, and the list
        // is expected to open on the page whose first slot is index 10, labelled 11.
        PlayerPrefs.SetInt("unlocklevel", 11);
        PlayerPrefs.SetInt("selectlevel", 11);
        PlayerPrefs.SetString("datalevel11", JsonUtility.ToJson(new dataLevel { star = new[] { false, true, true } }));
        ToMenu();
        SlmControl slm = Find<SlmControl>();
        slm.Init();
        Assert.True(Shown("SelectLevel"));
        Assert.Equal("sound: Button", Host.output.Last());
        ItemSelectLevel[] slots = slm.itemSelectLevels;
        Assert.Equal("11", slots[0].txtLevel.text);
        Assert.Equal("level_open", Sprite(slots[0].imgBt));
        Assert.Equal("12", slots[1].txtLevel.text);
        Assert.Equal("level_selected", Sprite(slots[1].imgBt));
        // Saved stars [false, true, true] count as two and are drawn as the first two icons lit:
        // on, on, off.
        Assert.Equal(new[] { "star_on", "star_on", "star_off" }, slots[1].starImg.Select(Sprite));
        // Index 12 lies past the highest unlocked index, so its slot is locked and hides its label
        // and stars.
        Assert.Equal("level_locked", Sprite(slots[2].imgBt));
        Assert.False(slots[2].txtLevel.gameObject.activeSelf);
        Assert.False(slots[2].starImg[0].gameObject.activeSelf);

        // Previous shows the first page, whose last slot, index 9, is open; Next returns to the
        // page holding the selection.
        slm.Previous();
        Assert.Equal("1", slots[0].txtLevel.text);
        Assert.True(slots[2].txtLevel.gameObject.activeSelf);
        Assert.Equal("level_open", Sprite(slots[9].imgBt));
        slm.Next();
        Assert.Equal("level_selected", Sprite(slots[1].imgBt));

        // Clicking slot 0 on this page selects index 10 + 0 = 10, moves the highlight and opens
        // the popup titled with label 11.
        slm.ClickLevel(0);
        Assert.Equal(10, PlayerPrefs.GetInt("selectlevel"));
        Assert.Equal("level_selected", Sprite(slots[0].imgBt));
        Assert.Equal("level_open", Sprite(slots[1].imgBt));
        Assert.True(Shown("PopUp"));
        Assert.Equal("Level 11", Text("Level"));

        slm.Close();
        Assert.False(Shown("SelectLevel"));
        slm.Init();
        Find<PopUpSelectLevel>().ClickItem(0);
        slm.GotoShop();
        Assert.False(Shown("PopUp") || Shown("SelectLevel"));
        Assert.True(Shown("Shop") && Shown("ItemPanel"));
    }

    [Fact]
    public void LevelPopup()
    {
        // Two magnets are owned and no boots, so the popup shows the magnet's count and the boot's
        // add-more button.
        PlayerPrefs.SetInt("magnet", 2);
        // Stars [true, false, true] are two earned, drawn as on, on, off; level index 3 is titled
        // Level 4.
        PlayerPrefs.SetString("datalevel3", JsonUtility.ToJson(new dataLevel { bestScore = 1200, star = new[] { true, false, true } }));
        ToMenu();
        PopUpSelectLevel popup = Find<PopUpSelectLevel>();
        popup.ClickLevel(3);
        Assert.True(Shown("PopUp"));
        Assert.Equal(3, PlayerPrefs.GetInt("selectlevel"));
        Assert.Equal("Level 4", Text("Level"));
        Assert.Equal("1200", Text("BestScore"));
        Assert.Equal(new[] { "star_on", "star_on", "star_off" }, popup.starImg.Select(Sprite));
        Assert.True(Shown("MagnetCount"));
        Assert.Equal("2", Text("MagnetNumber"));
        Assert.False(Shown("MagnetAddMore"));
        Assert.True(Shown("BootAddMore"));
        Assert.False(Shown("BootCount"));

        // Item 1 toggles the magnet: the first click sets ItemValue.ismagnet and swaps the count
        // for a check mark, and the second click undoes both.
        popup.ClickItem(1);
        Assert.True(ItemValue.ismagnet);
        Assert.True(Shown("MagnetCheck"));
        Assert.False(Shown("MagnetCount"));
        popup.ClickItem(1);
        Assert.False(ItemValue.ismagnet);
        Assert.False(Shown("MagnetCheck"));
        Assert.True(Shown("MagnetCount"));

        popup.ClickItem(0);
        Assert.True(Shown("NeedItem"));
        Assert.False(ItemValue.isBott);
        popup.CloseNeedItem();
        Assert.False(Shown("NeedItem"));

        popup.ClickPlay();
        Assert.True(Shown("Loading"));
        Assert.Equal("sound: Button", Host.output.Last());
    }

    [Fact]
    public void LoadingOverlay()
    {
        ToMenu();
        // The scene should still be Menu 0.45 seconds after Play and be Play 2 by 0.6, with the
        // Loading overlay lingering another half second.
        Find<PopUpSelectLevel>().ClickLevel(2);
        Find<PopUpSelectLevel>().ClickPlay();
        Host.Seconds(0.45f);
        Assert.Equal("Menu", Host.sceneName);
        Host.Seconds(0.15f);
        Assert.Equal("Play 2", Host.sceneName);
        Assert.True(Shown("Loading"));
        Host.Seconds(0.5f);
        Assert.False(Shown("Loading"));

        Find<UIControl>().Home();
        Assert.True(LoadingControl.Instace.gohome);
        Host.Seconds(0.6f);
        Assert.Equal("Menu", Host.sceneName);
        Assert.False(LoadingControl.Instace.gohome);
    }

    [Fact]
    public void OneLoadingOverlayAfterGoingHome()
    {
        ToLevel(1);
        Host.Seconds(0.5f);
        Find<UIControl>().Home();
        Host.Seconds(0.6f);
        Assert.Equal("Menu", Host.sceneName);
        Assert.Single(Host.sceneObjects, o => o.name == "LoadingRoot");
    }

    [Fact]
    public void DailyOnlyOnceAUtcDayFromFirstUnlock()
    {
        // Fresh prefs (unlocklevel 0) give no daily reward, and a claim stamped today hides it
        // too.
        ToMenu();
        Menu.CloseMoreGame();
        Assert.False(Shown("Daily"));

        PlayerPrefs.SetInt("unlocklevel", 1);
        PlayerPrefs.SetString("daily", DateTime.UtcNow.ToString());
        Reload();
        Menu.CloseMoreGame();
        Assert.False(Shown("Daily"));

        // Closing the offer from yesterday does not stamp the date, so the offer reappears on the
        // next load until coins are collected.
        string yesterday = DateTime.UtcNow.AddDays(-1).ToString();
        PlayerPrefs.SetString("daily", yesterday);
        Reload();
        Menu.CloseMoreGame();
        Assert.True(Shown("Daily"));
        Menu.CloseDaily();
        Assert.False(Shown("Daily"));
        Assert.Equal(yesterday, PlayerPrefs.GetString("daily"));

        Reload();
        Menu.CloseMoreGame();
        Menu.CollectInvi();
        Assert.Equal(100, PlayerPrefs.GetInt("coin"));
        Reload();
        Menu.CloseMoreGame();
        Assert.False(Shown("Daily"));
    }

    [Fact]
    public void GiftCountdownComeBackAndResume()
    {
        // A gift ending three seconds from now shows its countdown on load and hides once the
        // countdown has run out.
        PlayerPrefs.SetString("gift", DateTime.UtcNow.AddSeconds(3).ToString());
        ToMenu();
        Assert.True(Shown("Gift"));
        Assert.StartsWith("00:00:0", Text("TimeBonus"));
        Menu.ShowCoinGift();
        Assert.True(Shown("ComeBack"));
        Host.Seconds(3.5f);
        Assert.False(Shown("Gift"));

        string ended = Text("TimeBonus");
        // With the gift pref cleared, a resume from pause sent before the ad's two frames leaves
        // the old text; the new six-hour timer shows once the ad pays.
        PlayerPrefs.SetString("gift", "");
        Menu.ShowCoinGift();
        Host.Send(Menu.gameObject, "OnApplicationPause", false);
        Assert.Equal(ended, Text("TimeBonus"));
        Assert.NotEqual("200", ended);
        Host.Frames(2);
        Assert.Equal("06:00:00", Text("TimeBonus"));

        // A resume re-reads the saved end time: one hour ahead shows 00:59:5x, while a time
        // already past shows 200 and hides the gift, and the label then stays put.
        PlayerPrefs.SetString("gift", DateTime.UtcNow.AddHours(1).ToString());
        Host.Send(Menu.gameObject, "OnApplicationPause", false);
        Assert.StartsWith("00:59:5", Text("TimeBonus"));
        Host.Seconds(1.05f);
        Assert.StartsWith("00:59:5", Text("TimeBonus"));

        PlayerPrefs.SetString("gift", DateTime.UtcNow.AddHours(-1).ToString());
        Host.Send(Menu.gameObject, "OnApplicationPause", false);
        Assert.Equal("200", Text("TimeBonus"));
        Assert.False(Shown("Gift"));
        Host.Seconds(1.05f);
        Assert.Equal("200", Text("TimeBonus"));
    }

    [Fact]
    public void NoAdReadyOpensNoAdsPanel()
    {
        PlayerPrefs.SetInt("unlocklevel", 1);
        ToMenu();
        // Offline no rewarded ad is ready, so the gift request opens NoAds and changes neither
        // prefs nor coins; the doubled daily reward falls back the same way.
        Host.online = false;
        Menu.ShowCoinGift();
        Host.Frames(2);
        Assert.True(Shown("NoAds"));
        Assert.False(Shown("Gift"));
        Assert.Equal("", PlayerPrefs.GetString("gift"));
        Assert.Equal(0, PlayerPrefs.GetInt("coin"));

        Obj("NoAds").SetActive(false);
        Menu.CloseMoreGame();
        Menu.CallX2();
        Host.Frames(2);
        Assert.True(Shown("NoAds"));
        Assert.True(Shown("X2"));
        Assert.False(Shown("CollectActive"));
    }

    [Fact]
    public void PromotionShowsBothBanners()
    {
        ToMenu();
        int first = 0;
        // 40 openings with exactly one banner each; Banner1 must be picked 5 to 35 times, so a
        // fixed choice (0 or 40) fails.
        for (int i = 0; i < 40; i++)
        {
            Menu.OpenMoreGame();
            Assert.NotEqual(Shown("Banner1"), Shown("Banner2"));
            first += Shown("Banner1") ? 1 : 0;
        }
        Assert.InRange(first, 5, 35);
    }

    [Fact]
    public void RemoveAdsFromPlay()
    {
        ToLevel(0);
        Host.Seconds(0.5f);
        UIControl ui = Find<UIControl>();
        ui.popupRemoveAds.SetActive(true);
        ui.BuyRemoveAds();
        Assert.False(Shown("RemoveAds"));
        Host.Frames(2);
        Assert.Equal(0, PlayerPrefs.GetInt("removeads"));

        StoreStandIn.paid = true;
        ui.BuyRemoveAds();
        Host.Frames(2);
        Assert.Equal(1, PlayerPrefs.GetInt("removeads"));
        ui.Home();
        Host.Seconds(0.6f);
        Assert.Equal("Menu", Host.sceneName);
        Assert.Null(Obj("RemoveAds"));
    }

    [Fact]
    public void LockedLevelsAndPaging()
    {
        // Index 3 is the highest unlocked and index 2 the selected, so slots 2, 3 and 4 are
        // expected selected, open and locked, and index 1's one saved star lights only its first
        // icon.
        PlayerPrefs.SetInt("unlocklevel", 3);
        PlayerPrefs.SetInt("selectlevel", 2);
        PlayerPrefs.SetString("datalevel1", JsonUtility.ToJson(new dataLevel { star = new[] { false, false, true } }));
        ToMenu();
        SlmControl slm = Find<SlmControl>();
        ItemSelectLevel[] slots = slm.itemSelectLevels;
        slm.Init();
        Assert.Equal(new[] { "star_on", "star_off", "star_off" }, slots[1].starImg.Select(Sprite));
        Assert.Equal("level_selected", Sprite(slots[2].imgBt));
        Assert.Equal("level_open", Sprite(slots[3].imgBt));
        Assert.Equal("level_locked", Sprite(slots[4].imgBt));
        Assert.False(slots[4].txtLevel.gameObject.activeSelf);

        slm.ClickLevel(4);
        Assert.Equal(2, PlayerPrefs.GetInt("selectlevel"));
        Assert.False(Shown("PopUp"));

        // Previous on the first page stays there; Next moves to a page beyond the unlocked levels,
        // where every slot is locked and unlabelled and a click changes nothing.
        slm.Previous();
        Assert.Equal("1", slots[0].txtLevel.text);
        slm.Next();
        Assert.All(slots, s => Assert.Equal("level_locked", Sprite(s.imgBt)));
        Assert.All(slots, s => Assert.False(s.txtLevel.gameObject.activeSelf));
        slm.ClickLevel(0);
        Assert.Equal(2, PlayerPrefs.GetInt("selectlevel"));
        Assert.False(Shown("PopUp"));

        // Back on the first page the open fourth slot shows its star icons; clicking slot 1
        // selects index 1, titled Level 2.
        slm.Previous();
        Assert.Equal("4", slots[3].txtLevel.text);
        Assert.True(slots[3].starImg[2].gameObject.activeSelf);
        slm.ClickLevel(1);
        Assert.Equal(1, PlayerPrefs.GetInt("selectlevel"));
        Assert.Equal("level_selected", Sprite(slots[1].imgBt));
        Assert.Equal("level_open", Sprite(slots[2].imgBt));
        Assert.Equal("Level 2", Text("Level"));
    }

    [Fact]
    public void PopupReopenAndCloseClearBoosters()
    {
        // One each of boot, stardirection and revertbullet is owned and no magnet, so clicking
        // item 1 opens NeedItem after the other three are set.
        PlayerPrefs.SetInt("bouncingboot", 1);
        PlayerPrefs.SetInt("stardirection", 1);
        PlayerPrefs.SetInt("revertbullet", 1);
        ToMenu();
        PopUpSelectLevel popup = Find<PopUpSelectLevel>();
        popup.ClickLevel(0);
        Assert.Equal(new[] { "star_off", "star_off", "star_off" }, popup.starImg.Select(Sprite));
        Assert.Equal("0", Text("BestScore"));
        popup.ClickItem(0);
        popup.ClickItem(2);
        popup.ClickItem(3);
        popup.ClickItem(1);
        Assert.True(ItemValue.isBott && ItemValue.isstar && ItemValue.isbullet);
        Assert.True(Shown("NeedItem"));
        Assert.True(Shown("BulletCheck"));

        // Closing the popup hides it along with NeedItem and clears the four ItemValue flags, so
        // reopening shows counts, not check marks.
        popup.ClosePopUp();
        Assert.False(Shown("PopUp") || Shown("NeedItem"));
        Assert.False(ItemValue.isBott || ItemValue.isstar || ItemValue.isbullet || ItemValue.ismagnet);

        popup.ClickLevel(0);
        Assert.False(Shown("BootCheck") || Shown("StarDirectionCheck") || Shown("BulletCheck"));
        Assert.True(Shown("BootCount"));
    }
}
