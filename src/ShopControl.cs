/*
 * Runs the shop screen with two tabs and two paged horizontal lists. Init opens the screen and
 * picks a tab. It then binds each item view to the ItemBase at the same index, so itembase and
 * itembaseIAP need at least as many entries as their views. NextItem and NextItem1 tween the
 * scroll positions through LeanTween. Each uses a busy flag so that taps during a tween are
 * ignored until it completes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
public class ShopControl : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it stays null until this object has been active for its first frame.
    /// </summary>
    public static ShopControl Instance;
    public ItemBase[] itembase;
    public ItemBase[] itembaseIAP;
    public ItemShopControl[] itemUI;
    public ItemShopIap[] iapUI;
    public GameObject itemPanel, iapPanel;
    public Toggle[] toggles;
    public GameObject NeedGold;
    public ScrollRect[] scrollRect;
    /// <summary>
    /// True while the first list's scroll tween runs. It is reset only by the tween's completion
    /// callback.
    /// </summary>
    public bool isFinish1;
    /// <summary>
    /// The same busy flag for the second list.
    /// </summary>
    public bool isFinish2;
    void Start()
    {
        Instance = this;
    }
    /// <summary>
    /// type 1 opens the purchase tab; any other value opens the item tab.
    /// </summary>
    public void Init(int type)
    {
        gameObject.SetActive(true);
        if(type == 1)
        {
            toggles[1].isOn = true;
        }
        else
        {
            toggles[0].isOn = true;
        }
        ChoseTab(type);
        for (int i = 0; i < itemUI.Length; i++)
        {
            itemUI[i].Init(itembase[i]);
        }
        for(int i = 0; i < iapUI.Length; i++)
        {
            iapUI[i].Init(itembaseIAP[i]);
        }
    }
    public void ChoseTab(int index)
    {
        if (index == 1)
        {
            iapPanel.SetActive(true);
            itemPanel.SetActive(false);
        }
        else 
        {
            itemPanel.SetActive(true);
            iapPanel.SetActive(false);
        }
    }
    /// <summary>
    /// Hides the not-enough-gold notice and switches straight to the purchase tab.
    /// </summary>
    public void CallNeedGold()
    {
        NeedGold.SetActive(false);
        toggles[1].isOn = true;
        ChoseTab(1);
    }
    public void CloseNeedGold()
    {
        NeedGold.SetActive(false);
    }
    public void CloseShop()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// index 0 scrolls left and any other value scrolls right. The step is a whole normalized unit,
    /// clamped to 0–1, so a move always ends at an edge. Duration is the distance divided by 5,
    /// e.g. x = 0.4 moving right tweens to 1 over 0.12 s.
    /// </summary>
    public void NextItem(int index)
    {
        if (!isFinish1)
        {
            if (index == 0)
            {
                // Already at the left edge, nothing starts, so the busy flag is not set.
                if (scrollRect[0].normalizedPosition.x > 0)
                {
                    isFinish1 = true;
                    float v = scrollRect[0].normalizedPosition.x - 1f;
                    v = Mathf.Clamp(v, 0, 1);
                    LeanTween.value(gameObject, LearnTweenRect, scrollRect[0].normalizedPosition.x, v, Mathf.Abs(scrollRect[0].normalizedPosition.x - v) / 5f).setOnComplete(() =>
                    {
                        isFinish1 = false;
                    });
                }
            }
            else
            {
                if (scrollRect[0].normalizedPosition.x < 1)
                {
                    isFinish1 = true;
                    float v = scrollRect[0].normalizedPosition.x + 1f;
                    v = Mathf.Clamp(v, 0, 1);
                    LeanTween.value(gameObject, LearnTweenRect, scrollRect[0].normalizedPosition.x, v, Mathf.Abs(scrollRect[0].normalizedPosition.x - v) / 5f).setOnComplete(() =>
                    {
                        isFinish1 = false;
                    });
                }
            }
        }
    }
    /// <summary>
    /// Same as NextItem but for the second list, with a half step: x = 0.8 moving right clamps to 1
    /// and takes 0.2 / 5 = 0.04 s, and x = 0 moving right goes to 0.5 in 0.1 s.
    /// </summary>
    public void NextItem1(int index)
    {
        if (!isFinish2)
        {
            if (index == 0)
            {
                if (scrollRect[1].normalizedPosition.x > 0)
                {
                    isFinish2 = true;
                    float v = scrollRect[1].normalizedPosition.x - 0.5f;
                    v = Mathf.Clamp(v, 0, 1);
                    LeanTween.value(gameObject, LearnTweenRect1, scrollRect[1].normalizedPosition.x, v, Mathf.Abs(scrollRect[1].normalizedPosition.x - v) / 5f).setOnComplete(() =>
                    {
                        isFinish2 = false;
                    });
                }
            }
            else
            {
                if (scrollRect[1].normalizedPosition.x < 1)
                {
                    isFinish2 = true;
                    float v = scrollRect[1].normalizedPosition.x + 0.5f;
                    v = Mathf.Clamp(v, 0, 1);
                    LeanTween.value(gameObject, LearnTweenRect1, scrollRect[1].normalizedPosition.x, v, Mathf.Abs(scrollRect[1].normalizedPosition.x - v) / 5f).setOnComplete(() =>
                    {
                        isFinish2 = false;
                    });
                }
            }
        }
       
    }
    /// <summary>
    /// Tween callback for the first list. It also sets the vertical position to 0 on each step.
    /// </summary>
    void LearnTweenRect(float v)
    {
        scrollRect[0].normalizedPosition = new Vector2(v, 0);
    }
    void LearnTweenRect1(float v)
    {
        scrollRect[1].normalizedPosition = new Vector2(v, 0);
    }
}
