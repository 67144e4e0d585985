/*
 * Serves as the in-game UI hub, reachable through the static Instance set in Awake. It forwards
 * button presses to PlayerControl.Instance and redraws the HP icons, bullet counter and level
 * label. The rewarded-ad buttons pass their effect to ShowRewardedAds as a callback, and fall back
 * to a message or the notads panel when ReadyReward is false. Start launches a countdown that
 * hides the moreheart offer once it runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIControl : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is set before any Start on this object, including the one that
    /// starts the countdown.
    /// </summary>
    public static UIControl Instance;
    public Image[] imagesHp;
    public Image[] starWin;
    public Sprite[] sprHp;
    public Sprite[] sprStar;
    public Text txtBullet;
    public Text txtScore;
    public Text txtStar;
    public Text txtCoin;
    public Text txtScoreWin;
    public Text txtScoreLose;
    public Text txtGoldWin;
    public Text txtGoldLose;
    public Text txtBestScore;
    public Text txtLevel;

    public GameObject GO;
    public GameObject Win;
    public GameObject Hs;
    public GameObject notads;
    public GameObject x2CoinWin;
    public GameObject x2CoinLose;
    public GameObject moreheart;
    public GameObject nextLevelObj;
    public GameObject popupRemoveAds;

    public GameObject isBoot, isMagnet, isStar, isBullet;

    public Image imgCountDown;

    public Text txtThongbaso;
    public Text txtShop;

    public PopUpSelectLevel popUpSelect;
    public ShopControl shop;

    void Awake() { Instance = this; }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(CounDown());
        // The saved level is zero-based for display: a stored 0, or a missing key, shows "Level
        // 1".
        txtLevel.text = "Level " + (PlayerPrefs.GetInt("selectlevel") + 1);
    }

    public void GotoShop()
    {
        popUpSelect.ClosePopUp();
        shop.Init(0);
    }

    public void ChangeImgHp(int index)
    {
        // index is the number of filled slots: with four images and index 2, slots 0 and 1 get
        // sprHp[0] and slots 2 and 3 get sprHp[1]. An index of zero or less shows none filled.
        for (int i = 0; i < imagesHp.Length; i++)
        {
            if (i < index) imagesHp[i].sprite = sprHp[0];
            else imagesHp[i].sprite = sprHp[1];
        }
    }

    public void ChangeCountBullet(int index)
    {
        // The denominator is fixed at 3 whatever value is passed.
        txtBullet.text = index + "/3";
    }

    public void OnLeft() { PlayerControl.Instance.OnLeftBt(); }
    public void OutLeft() { PlayerControl.Instance.OutLeftBt(); }
    public void OnRight() { PlayerControl.Instance.OnRightBt(); }
    public void OutRight() { PlayerControl.Instance.OutRightBt(); }
    public void Jump() { PlayerControl.Instance.Jump(); }
    public void CallFire() { PlayerControl.Instance.CallBullet(); }

    public void RePlayLose()
    {
        popUpSelect.ClickLevel(PlayerPrefs.GetInt("selectlevel"));
        AudioControl.Instance.Button();
    }

    public void RePlayWin()
    {
        // Unlike RePlayLose and Next, this passes the stored level minus one: a stored 5 reloads
        // ClickLevel(4).
        popUpSelect.ClickLevel(PlayerPrefs.GetInt("selectlevel") - 1);
        AudioControl.Instance.Button();
    }

    public void Next()
    {
        AudioControl.Instance.Button();
        popUpSelect.ClickLevel(PlayerPrefs.GetInt("selectlevel"));
    }

    public void Home()
    {
        // The flag is set before the loading object is activated.
        LoadingControl.Instace.gohome = true;
        LoadingControl.Instace.gameObject.SetActive(true);
        AudioControl.Instance.Button();
    }

    public void CloseHs() { PlayerControl.Instance.CloseHS(); }

    public void HSGold()
    {
        // The check is inclusive, so exactly 200 coins is enough and leaves 0; the deduction
        // happens before HSFun runs.
        if (PlayerControl.Instance.Coin >= 200)
        {
            PlayerControl.Instance.Coin -= 200;
            PlayerControl.Instance.HSFun();
        }
        else txtThongbaso.text = "Need More Gold.";
    }

    public void HsAds()
    {
        if (AdsControl.Instance.ReadyReward())
        {
            // HSFun runs only inside the callback handed to ShowRewardedAds, not when this method
            // returns.
            AdsControl.Instance.ShowRewardedAds(() =>
            {
                PlayerControl.Instance.HSFun();
            });
        }
        else
        {
            txtThongbaso.text = "Video not available.";
        }
    }

    public void x2Coin()
    {
        if (AdsControl.Instance.ReadyReward())
        {
            AdsControl.Instance.ShowRewardedAds(() =>
            {
                // Adds coinLocal to the saved total a second time, then reloads Coin from the
                // saved value so the two agree.
                PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") + PlayerControl.Instance.coinLocal);
                PlayerControl.Instance.Coin = PlayerPrefs.GetInt("coin");
                // Animates the labels from coinLocal to twice that over one second, for example 50
                // to 100.
                LeanTween.value(gameObject, CallBackX2Coin, PlayerControl.Instance.coinLocal, PlayerControl.Instance.coinLocal * 2, 1f);
                // Both offer buttons are hidden, so the doubling cannot be started again from
                // either screen.
                x2CoinLose.SetActive(false);
                x2CoinWin.SetActive(false);
            });
        }
        else notads.SetActive(true);
    }

    void CallBackX2Coin(float x)
    {
        // Each tween step truncates the float and writes the same number to both the win and lose
        // labels.
        txtGoldWin.text = ((int)x).ToString();
        txtGoldLose.text = ((int)x).ToString();
    }

    public void GetMorHeart()
    {

        if (AdsControl.Instance.ReadyReward())
        {
            AdsControl.Instance.ShowRewardedAds(() =>
            {
                // Enables the fourth heart slot, so imagesHp must hold at least four images; hp is
                // raised before the icons are redrawn.
                imagesHp[3].gameObject.SetActive(true);
                PlayerControl.Instance.hp++;
                moreheart.SetActive(false);
                ChangeImgHp(PlayerControl.Instance.hp);
            });
        }
        else notads.SetActive(true);

    }

    IEnumerator CounDown()
    {
        // remaining runs from 10 down to 0 in 0.01 steps and fill is remaining/10, so 2.5 shows a
        // quarter. WaitForSeconds uses scaled time and lasts at least a frame, so this stalls while
        // timeScale is 0.
        float remaining = 10;
        while (remaining > 0)
        {
            yield return new WaitForSeconds(0.01f);
            remaining -= 0.01f;
            imgCountDown.fillAmount = remaining / 10;
        }

        // When the countdown ends the extra-heart offer is withdrawn, so GetMorHeart can only be
        // reached during that window.
        moreheart.SetActive(false);
    }

    public void NextLevelVideo()
    {
        if (AdsControl.Instance.ReadyReward())
        {
            AdsControl.Instance.ShowRewardedAds(() =>
            {
                nextLevelObj.SetActive(false);
                PlayerControl.Instance.CallIgnoreLevel();
            });
        }
        else
        {
            notads.SetActive(true);
            // Without a ready rewarded ad, the notice is shown and an interstitial is requested
            // with the "game_play" placement.
            AdsControl.Instance.ShowAdsInter("game_play");

        }
    }

    public void CloseNextLevel()
    {
        nextLevelObj.SetActive(false);
        PlayerControl.Instance.CloseNextLevel();
    }

    public void BuyRemoveAds()
    {
        IapControl.Instance.BuyProductID("removeads");
        // The popup closes as soon as the purchase is requested, whatever its outcome.
        popupRemoveAds.SetActive(false);
    }

    public void CloseRemoveAds()
    {
        popupRemoveAds.SetActive(false);
    }
}
