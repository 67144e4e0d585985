/*
 * Fills and runs the level details popup. ClickLevel saves the chosen level under "selectlevel"
 * and loads that level's saved dataLevel JSON, or a fresh one if none is saved. It then sets the
 * stars, title and best score, and shows each of the four item slots as an owned count or an
 * add-more prompt. ClickItem toggles the static ItemValue flags that mark items picked for the
 * run. ClosePopUp clears all four flags, while ClickPlay only shows the loading screen and keeps
 * them. Slot indexes match across the arrays: 0 bouncingboot, 1 magnet, 2 stardirection, 3
 * revertbullet.
 */
using UnityEngine;
using UnityEngine.UI;
public class PopUpSelectLevel : MonoBehaviour
{
    /// <summary>
    /// Every slot here is set on each ClickLevel, so the image count decides how many stars are
    /// shown.
    /// </summary>
    public Image[] starImg;
    /// <summary>
    /// Index 1 is drawn for an earned star and index 0 for an empty slot.
    /// </summary>
    public Sprite[] sprStar;
    public Text leveltext;
    public Text hightScoreTxt;

    /// <summary>
    /// Shown in place of the count when none of that item is owned.
    /// </summary>
    public GameObject[] addMore;
    /// <summary>
    /// Marks an item as picked for the run; hidden while the item is not picked.
    /// </summary>
    public GameObject[] checkObj;
    public GameObject[] countObj;
    /// <summary>
    /// Shows the owned count read from PlayerPrefs; it is only written when the count is above
    /// zero.
    /// </summary>
    public Text[] textsCountItem;
    /// <summary>
    /// Opened when an item with a count of zero is tapped; CloseNeedItem and ClosePopUp hide it.
    /// </summary>
    public GameObject needItem;

    private dataLevel data;
    /// <summary>
    /// Resets every ItemValue flag, so picks made in this popup do not last past closing it.
    /// </summary>
    public void ClosePopUp()
    {
        gameObject.SetActive(false);
        needItem.SetActive(false);
        AudioControl.Instance.Button();
        ItemValue.isBott = false;
        ItemValue.isbullet = false;
        ItemValue.ismagnet = false;
        ItemValue.isstar = false;
    }
    /// <summary>
    /// level is 0-based, e.g. level 4 uses the key "datalevel4" and shows the title "Level 5".
    /// </summary>
    public void ClickLevel(int level)
    {
        PlayerPrefs.SetInt("selectlevel", level);
        // Reads the key back from PlayerPrefs just after writing it, so the save key always
        // matches the level argument.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("datalevel" + PlayerPrefs.GetInt("selectlevel"))) == true)
        {
            // A missing or empty save gives a default dataLevel, so a level never played shows its
            // default stars and score.
            data = new dataLevel();
        }
        else
        {
            data = JsonUtility.FromJson<dataLevel>(PlayerPrefs.GetString("datalevel" + PlayerPrefs.GetInt("selectlevel")));
        }
        // Earned stars are packed to the left: earned counts them, so star = {false, true, true}
        // lights slots 0 and 1 and leaves slot 2 empty.
        int earned = 0;
        for (int i = 0; i < starImg.Length; i++)
        {
            // data.star must have at least starImg.Length entries.
            if (data.star[i] == true)
            {
                starImg[earned].sprite = sprStar[1];
                earned++;
            }
        }
        // Fills the slots left after the packed earned stars with the empty sprite, e.g. one
        // earned star of three leaves slots 1 and 2 empty.
        for (int i = earned; i < starImg.Length; i++)
        {
            starImg[i].sprite = sprStar[0];
        }
        leveltext.text = "Level " + (level + 1);
        hightScoreTxt.text = data.bestScore.ToString();
        // Hides the check marks, but the ItemValue flags are only cleared in ClosePopUp.
        for (int i = 0; i < checkObj.Length; i++)
        {
            checkObj[i].SetActive(false);
        }
        // PlayerPrefs.GetInt returns 0 for a missing key, so an item never bought takes the
        // add-more branch.
        if (PlayerPrefs.GetInt("bouncingboot") > 0)
        {
            countObj[0].SetActive(true);
            addMore[0].SetActive(false);
            textsCountItem[0].text = PlayerPrefs.GetInt("bouncingboot").ToString();
        }
        else
        {
            countObj[0].SetActive(false);
            addMore[0].SetActive(true);
        }
        if (PlayerPrefs.GetInt("magnet") > 0)
        {
            countObj[1].SetActive(true);
            addMore[1].SetActive(false);
            textsCountItem[1].text = PlayerPrefs.GetInt("magnet").ToString();
        }
        else
        {
            countObj[1].SetActive(false);
            addMore[1].SetActive(true);
        }
        if (PlayerPrefs.GetInt("stardirection") > 0)
        {
            countObj[2].SetActive(true);
            addMore[2].SetActive(false);
            textsCountItem[2].text = PlayerPrefs.GetInt("stardirection").ToString();
        }
        else
        {
            countObj[2].SetActive(false);
            addMore[2].SetActive(true);
        }
        if (PlayerPrefs.GetInt("revertbullet") > 0)
        {
            countObj[3].SetActive(true);
            addMore[3].SetActive(false);
            textsCountItem[3].text = PlayerPrefs.GetInt("revertbullet").ToString();
        }
        else
        {
            countObj[3].SetActive(false);
            addMore[3].SetActive(true);
        }
        gameObject.SetActive(true);
    }
    /// <summary>
    /// The first tap on an owned item marks it picked and swaps the count for a check mark. A
    /// second tap undoes this. The stored count does not change here, and an index outside 0–3 does
    /// nothing.
    /// </summary>
    public void ClickItem(int index)
    {
        switch (index)
        {
            case 0:
                if (PlayerPrefs.GetInt("bouncingboot") > 0)
                {
                    if (ItemValue.isBott == true)
                    {
                        ItemValue.isBott = false;
                        countObj[0].SetActive(true);
                        checkObj[0].SetActive(false);
                    }
                    else
                    {
                        ItemValue.isBott = true;
                        countObj[0].SetActive(false);
                        checkObj[0].SetActive(true);
                    }
                }
                else
                {
                    // No toggle happens with a zero count; only the prompt opens.
                    needItem.SetActive(true);
                }
                break;
            case 1:
                if (PlayerPrefs.GetInt("magnet") > 0)
                {
                    if (ItemValue.ismagnet == true)
                    {
                        ItemValue.ismagnet = false;
                        countObj[1].SetActive(true);
                        checkObj[1].SetActive(false);
                    }
                    else
                    {
                        ItemValue.ismagnet = true;
                        countObj[1].SetActive(false);
                        checkObj[1].SetActive(true);
                    }
                }
                else
                {
                    needItem.SetActive(true);
                }
                break;
            case 2:
                if (PlayerPrefs.GetInt("stardirection") > 0)
                {
                    if (ItemValue.isstar == true)
                    {
                        ItemValue.isstar = false;
                        countObj[2].SetActive(true);
                        checkObj[2].SetActive(false);
                    }
                    else
                    {
                        ItemValue.isstar = true;
                        countObj[2].SetActive(false);
                        checkObj[2].SetActive(true);
                    }
                }
                else
                {
                    needItem.SetActive(true);
                }
                break;
            case 3:
                if (PlayerPrefs.GetInt("revertbullet") > 0)
                {
                    if (ItemValue.isbullet == true)
                    {
                        ItemValue.isbullet = false;
                        countObj[3].SetActive(true);
                        checkObj[3].SetActive(false);
                    }
                    else
                    {              
                        ItemValue.isbullet = true;   
                        countObj[3].SetActive(false);
                        checkObj[3].SetActive(true);
                    }
                }
                else
                {
                    needItem.SetActive(true);
                }
                break;
        }
    }
    /// <summary>
    /// The chosen level is already in "selectlevel" and the picks in ItemValue, so this only shows
    /// the loading screen.
    /// </summary>
    public void ClickPlay()
    {
        LoadingControl.Instace.gameObject.SetActive(true);
        AudioControl.Instance.Button();
    }
    public void CloseNeedItem()
    {
        needItem.SetActive(false);
    }
}
