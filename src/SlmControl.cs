/*
 * Draws the level-select grid one page at a time. The firstLevel field is the page start that
 * every method shares. Init, Previous and Next each set firstLevel, reload that page's saves
 * through InitDataLevel, and redraw every slot. Levels up to "unlocklevel" get their number, a
 * selected or normal sprite and their stars; later levels get the locked sprite, with text and
 * stars hidden. ClickLevel stores a picked unlocked level in "selectlevel", refreshes the button
 * sprites and passes the level to PopUp. Levels are 0-based in PlayerPrefs and shown plus one.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Level grid in pages of 10, from firstLevel, the first level on the current page.
/// </summary>
public class SlmControl : MonoBehaviour
{
    /// <summary>
    /// Index 0 is an unlocked button, 1 the selected level, 2 a locked level.
    /// </summary>
    public Sprite[] spr;
    public Sprite[] sprStar;
    public ItemSelectLevel[] itemSelectLevels;
    public PopUpSelectLevel PopUp;
    /// <summary>
    /// Indexed by slot on the current page, not by level number.
    /// </summary>
    dataLevel[] dataLevels;
    int firstLevel = 0;
    /// <summary>
    /// Loads saves for levels firstLevel to firstLevel + itemSelectLevels.Length - 1 from the field
    /// firstLevel. The array is fixed at 10, so itemSelectLevels must have no more than 10 entries.
    /// </summary>
    public void InitDataLevel(int index)
    {
        // A new array on each call, so saves from the previous page are dropped.
        dataLevels = new dataLevel[10];
        for (int i = 0; i < itemSelectLevels.Length; i++)
        {
            // The key uses the absolute level, e.g. firstLevel 20 and slot 3 read "datalevel23".
            if (string.IsNullOrEmpty(PlayerPrefs.GetString("datalevel" + (firstLevel + i))) == true)
            {
                dataLevels[i] = new dataLevel();
            }
            else
            {
                dataLevels[i] = JsonUtility.FromJson<dataLevel>(PlayerPrefs.GetString("datalevel" + (firstLevel + i)));
            }
        }
    }
    public void Init()
    {
        AudioControl.Instance.Button();
        gameObject.SetActive(true);
        // Integer division rounds down to the page start: selectlevel 27 gives firstLevel = 20.
        firstLevel= PlayerPrefs.GetInt("selectlevel") / 10 * 10;
        InitDataLevel(firstLevel);
        for (int i = 0; i < itemSelectLevels.Length; i++)
        {
            // The unlock limit is inclusive: unlocklevel 22 on the page starting at 20 unlocks
            // slots 0–2 and locks slot 3 onward. A missing key reads as 0, so only level 0 is
            // open.
            if (firstLevel + i <= PlayerPrefs.GetInt("unlocklevel"))
            {
                if (!itemSelectLevels[i].txtLevel.gameObject.activeSelf)
                {
                    // Text may have been hidden while this slot showed a locked level on another
                    // page.
                    itemSelectLevels[i].txtLevel.gameObject.SetActive(true);
                }
                 // Shown 1-based, e.g. slot 3 on the page starting at 20 shows "24".
                 itemSelectLevels[i].txtLevel.text = (firstLevel + i + 1).ToString();
                if (firstLevel + i == PlayerPrefs.GetInt("selectlevel"))
                {
                    itemSelectLevels[i].imgBt.sprite = spr[1];
                }
                else
                {
                    itemSelectLevels[i].imgBt.sprite = spr[0];
                }
                // Turns the stars back on for a slot that was locked on an earlier page.
                for (int j = 0; j < itemSelectLevels[i].starImg.Length; j++)
                {
                    if (!itemSelectLevels[i].starImg[j].gameObject.activeSelf)
                    {
                        itemSelectLevels[i].starImg[j].gameObject.SetActive(true);
                    }
                }
                int earned = 0;
                // Packs earned stars to the left as the popup does. dataLevels[i].star needs at
                // least as many entries as the slot has star images.
                for (int j = 0; j < itemSelectLevels[i].starImg.Length; j++)
                {
                    if (dataLevels[i].star[j] == true)
                    {
                        itemSelectLevels[i].starImg[earned].sprite = sprStar[1];
                        earned++;
                    }
                }
                for (int j = earned; j < itemSelectLevels[i].starImg.Length; j++)
                {
                    itemSelectLevels[i].starImg[j].sprite = sprStar[0];
                }
            }
            else
            {
                // Locked slots keep stale text and star sprites, but those objects are hidden
                // here.
                itemSelectLevels[i].imgBt.sprite = spr[2];
                if (itemSelectLevels[i].txtLevel.gameObject.activeSelf)
                {
                    itemSelectLevels[i].txtLevel.gameObject.SetActive(false);
                }
                for (int j = 0; j < itemSelectLevels[i].starImg.Length; j++)
                {
                    if (itemSelectLevels[i].starImg[j].gameObject.activeSelf)
                    {
                        itemSelectLevels[i].starImg[j].gameObject.SetActive(false);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Stops at the first page. At firstLevel = 0 nothing is redrawn.
    /// </summary>
    public void Previous()
    {
        AudioControl.Instance.Button();
        if(firstLevel > 0)
        {
            // Moves back one page, e.g. from 20 to 10, then redraws with the same steps as Init.
            firstLevel -= 10;
            InitDataLevel(firstLevel);
            for (int i = 0; i < itemSelectLevels.Length; i++)
            {
                if (firstLevel + i <= PlayerPrefs.GetInt("unlocklevel"))
                {
                    if (!itemSelectLevels[i].txtLevel.gameObject.activeSelf)
                    {
                        itemSelectLevels[i].txtLevel.gameObject.SetActive(true);
                    }
                    itemSelectLevels[i].txtLevel.text = (firstLevel + i + 1).ToString();
                    if (firstLevel + i == PlayerPrefs.GetInt("selectlevel"))
                    {
                        itemSelectLevels[i].imgBt.sprite = spr[1];
                    }
                    else
                    {
                        itemSelectLevels[i].imgBt.sprite = spr[0];
                    }
                    for (int j = 0; j < itemSelectLevels[i].starImg.Length; j++)
                    {
                        if (!itemSelectLevels[i].starImg[j].gameObject.activeSelf)
                        {
                            itemSelectLevels[i].starImg[j].gameObject.SetActive(true);
                        }
                    }
                    int earned = 0;
                    for (int j = 0; j < itemSelectLevels[i].starImg.Length; j++)
                    {
                        if (dataLevels[i].star[j] == true)
                        {
                            itemSelectLevels[i].starImg[earned].sprite = sprStar[1];
                            earned++;
                        }
                    }
                    for (int j = earned; j < itemSelectLevels[i].starImg.Length; j++)
                    {
                        itemSelectLevels[i].starImg[j].sprite = sprStar[0];
                    }
                }
                else
                {
                    itemSelectLevels[i].imgBt.sprite = spr[2];
                    if (itemSelectLevels[i].txtLevel.gameObject.activeSelf)
                    {
                        itemSelectLevels[i].txtLevel.gameObject.SetActive(false);
                    }
                    for (int j = 0; j < itemSelectLevels[i].starImg.Length; j++)
                    {
                        if (itemSelectLevels[i].starImg[j].gameObject.activeSelf)
                        {
                            itemSelectLevels[i].starImg[j].gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }
    public void Next()
    {
        AudioControl.Instance.Button();
        // Has no upper bound. Pages past unlocklevel draw every slot as locked, e.g. unlocklevel
        // 15 on page 20 locks all ten.
        firstLevel += 10;
        InitDataLevel(firstLevel);
         for (int i = 0; i < itemSelectLevels.Length; i++)
        {
            if (firstLevel + i <= PlayerPrefs.GetInt("unlocklevel"))
            {
                if (!itemSelectLevels[i].txtLevel.gameObject.activeSelf)
                {
                    itemSelectLevels[i].txtLevel.gameObject.SetActive(true);
                }
                itemSelectLevels[i].txtLevel.text = (firstLevel + i + 1).ToString();
                if (firstLevel + i == PlayerPrefs.GetInt("selectlevel"))
                {
                    itemSelectLevels[i].imgBt.sprite = spr[1];
                }
                else
                {
                    itemSelectLevels[i].imgBt.sprite = spr[0];
                }
                for (int j = 0; j < itemSelectLevels[i].starImg.Length; j++)
                {
                    if (!itemSelectLevels[i].starImg[j].gameObject.activeSelf)
                    {
                        itemSelectLevels[i].starImg[j].gameObject.SetActive(true);
                    }
                }
                int earned = 0;
                for (int j = 0; j < itemSelectLevels[i].starImg.Length; j++)
                {
                    if (dataLevels[i].star[j] == true)
                    {
                        itemSelectLevels[i].starImg[earned].sprite = sprStar[1];
                        earned++;
                    }
                }
                for (int j = earned; j < itemSelectLevels[i].starImg.Length; j++)
                {
                    itemSelectLevels[i].starImg[j].sprite = sprStar[0];
                }
            }
            else
            {
                itemSelectLevels[i].imgBt.sprite = spr[2];
                if (itemSelectLevels[i].txtLevel.gameObject.activeSelf)
                {
                    itemSelectLevels[i].txtLevel.gameObject.SetActive(false);
                }
                for (int j = 0; j < itemSelectLevels[i].starImg.Length; j++)
                {
                    if (itemSelectLevels[i].starImg[j].gameObject.activeSelf)
                    {
                        itemSelectLevels[i].starImg[j].gameObject.SetActive(false);
                    }
                }
            }
        }
    }
    public void Close()
    {
        gameObject.SetActive(false);
        AudioControl.Instance.Button();
    }
    
    /// <summary>
    /// slot is the position on the current page. A locked slot only plays the click sound.
    /// </summary>
    public void ClickLevel(int slot)
    {
        AudioControl.Instance.Button();
        if (firstLevel + slot <= PlayerPrefs.GetInt("unlocklevel"))
        {
            PlayerPrefs.SetInt("selectlevel", firstLevel + slot);
            // Refreshes only the button sprites; text and stars stay as last drawn.
            for (int i = 0; i < itemSelectLevels.Length; i++)
            {
                if (firstLevel + i <= PlayerPrefs.GetInt("unlocklevel"))
                {
                    if (firstLevel + i == PlayerPrefs.GetInt("selectlevel"))
                    {
                        itemSelectLevels[i].imgBt.sprite = spr[1];
                    }
                    else
                    {
                        itemSelectLevels[i].imgBt.sprite = spr[0];
                    }
                }
                else
                {
                    itemSelectLevels[i].imgBt.sprite = spr[2];
                    if (itemSelectLevels[i].txtLevel.gameObject.activeSelf)
                    {
                        itemSelectLevels[i].txtLevel.gameObject.SetActive(false);
                    }
                }
            }
            // Passes the absolute level, which PopUp stores in "selectlevel" again before loading
            // its save.
            PopUp.ClickLevel(firstLevel + slot);
        }
    }
    /// <summary>
    /// ClosePopUp runs first, so any item picks are cleared before the shop opens on its item tab.
    /// </summary>
    public void GotoShop()
    {
        PopUp.ClosePopUp();
        Close();
        MenuControl.Instance.Shop.Init(0);
    }
}
