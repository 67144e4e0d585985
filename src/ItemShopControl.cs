using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A booster in the shop, bought with coins. The shop is used both from the Menu and from a level,
/// so the coins on hand are MenuControl's in the menu and PlayerControl's in a level.
/// </summary>
public class ItemShopControl : MonoBehaviour
{
    public Image imgIcon;
    public Text txtName;
    public Text txtPrice;
    public Text txtCount;

    ItemBase item;

    public void Init(ItemBase itemBase)
    {
        item = itemBase;
        imgIcon.sprite = item.icon;
        txtName.text = item.name;
        txtPrice.text = item.price.ToString();
        txtCount.text = PlayerPrefs.GetInt(item.key).ToString();
    }

    public void Buy()
    {
        if (GetCoin() >= item.price)
        {
            AddCoin(-item.price);
            PlayerPrefs.SetInt(item.key, PlayerPrefs.GetInt(item.key) + 1);
            txtCount.text = PlayerPrefs.GetInt(item.key).ToString();
            AudioControl.Instance.Button();
        }
        else
        {
            ShopControl.Instance.NeedGold.SetActive(true);
        }
    }

    /// <summary>
    /// MenuControl of a scene already left compares equal to null, so a level falls through to
    /// PlayerControl.
    /// </summary>
    public static int GetCoin()
    {
        if (MenuControl.Instance != null)
        {
            return MenuControl.Instance.Coin;
        }
        return PlayerControl.Instance.Coin;
    }

    /// <summary>
    /// Adds (or, negative, takes) coins and saves them. MenuControl.Coin saves by itself;
    /// PlayerControl.Coin only shows them.
    /// </summary>
    public static void AddCoin(int value)
    {
        if (MenuControl.Instance != null)
        {
            MenuControl.Instance.Coin += value;
        }
        else
        {
            PlayerControl.Instance.Coin += value;
            PlayerPrefs.SetInt("coin", PlayerControl.Instance.Coin);
        }
    }
}
