using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level slot of the level grid (SlmControl).
/// </summary>
public class ItemSelectLevel : MonoBehaviour
{
    public Text txtLevel;
    public Image imgBt;
    public Image[] starImg;
}
