using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A coin pack in the shop, bought through IapControl.
/// </summary>
public class ItemShopIap : MonoBehaviour
{
    public Image imgIcon;
    public Text txtCoin;

    ItemBase item;

    public void Init(ItemBase itemBase)
    {
        item = itemBase;
        imgIcon.sprite = item.icon;
        txtCoin.text = item.coins.ToString();
    }

    public void Buy()
    {
        IapControl.Instance.BuyProductID(item.productId);
    }
}
