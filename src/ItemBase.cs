using UnityEngine;

/// <summary>
/// A shop entry. A booster uses key, price, icon and name; a coin pack uses productId, coins and
/// icon.
/// </summary>
[System.Serializable]
public class ItemBase
{
    // PlayerPrefs key of the booster count: bouncingboot, magnet, stardirection or revertbullet.
    public string key;
    public int price;
    public Sprite icon;
    public string name;

    public string productId;
    public int coins;
}
