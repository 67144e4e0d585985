/*
 * Runs the main menu: the coin balance, a bonus that can be claimed once per UTC day, a coin gift
 * paid for by a rewarded ad with a six-hour cooldown, and a panel for more games. The Coin setter
 * saves the balance and refreshes both coin labels. Each reward saves the new total, tweens the
 * label from the old value to the new one, and only then raises Coin. The gift and daily keys hold
 * DateTime strings written from UTC time. Start, a claimed gift and each resume from pause start
 * Countdowntime, which ticks the gift timer down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuControl : MonoBehaviour
{
    public static MenuControl Instance;
    public GameObject removeadsButton;
    public GameObject dailyObj, collectInvi, collectActive,x2,notads,comback,moergame,banner1,banner2;
    public Text txtCoin,txtCoinBonus,timeBonusTxt,txtCoinShop;
    private int coin;
    /// <summary>
    /// Every assignment writes PlayerPrefs and both labels, including the one in Start that only
    /// reloads the stored value.
    /// </summary>
    public int Coin { get { return coin;}
        set { coin = value;
            PlayerPrefs.SetInt("coin", value);
            txtCoin.text = value.ToString();
            txtCoinShop.text = value.ToString();
        }
    }
    public Animator animCoin;
    public ShopControl Shop;
    private void Awake()
    {
        Instance = this;
    }
    /// <summary>
    /// The step taken off the remaining time on each tick of Countdowntime.
    /// </summary>
    System.TimeSpan oneSecond = new System.TimeSpan(0, 0, 1);
    public void Start()
    {
        if (PlayerPrefs.GetInt("removeads") == 1)
        {
            Destroy(removeadsButton);
        }
        Coin = PlayerPrefs.GetInt("coin");
        // The gift key holds the moment the next gift becomes available; if it is empty or already
        // past, there is no cooldown and the timer is hidden.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("gift")) || System.DateTime.Compare(System.Convert.ToDateTime(PlayerPrefs.GetString("gift")), System.DateTime.UtcNow) <= 0)
        {
            timeBonusTxt.transform.parent.gameObject.SetActive(false);
        }
        else {
            var time = System.Convert.ToDateTime(PlayerPrefs.GetString("gift")).Subtract(System.DateTime.UtcNow);
            timeBonusTxt.transform.parent.gameObject.SetActive(true);
            // For example, 2 h 5 min 9 s left shows "02:05:09"; Hours leaves out whole days, but
            // the gift is only ever set six hours ahead.
            timeBonusTxt.text = time.Hours.ToString("00") + ":" + time.Minutes.ToString("00") + ":" + time.Seconds.ToString("00");
            StartCoroutine(Countdowntime(time));
        }
        // If the partner app is installed, the daily bonus is offered; otherwise the more-games
        // panel opens, and closing it through CloseMoreGame offers the daily bonus afterwards.
        if (CheckInstallPackage("com.example.partnerapp"))
        {
            OnDaily();
        }
        else
            OpenMoreGame();
        
    }

    private void OnDaily() {
        // Only the dates are compared, so a claim at 23:50 UTC makes the bonus available again ten
        // minutes later.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("daily")) || System.Convert.ToDateTime(PlayerPrefs.GetString("daily")).Date < System.DateTime.UtcNow.Date)
        {
            if (PlayerPrefs.GetInt("unlocklevel") >= 1)
            {
                dailyObj.SetActive(true);
                collectActive.SetActive(false);
                collectInvi.SetActive(true);
                x2.SetActive(true);
            }
        }
    }
    public void CollectInvi()
    {
      
        // The balance is saved and the tween starts from the old Coin before Coin grows, so
        // the label counts from old to new.
        PlayerPrefs.SetInt("coin", Coin +100);
        LeanTween.value(gameObject, CallBackGold, Coin, Coin +100, 1);
        animCoin.Play("run");
        dailyObj.SetActive(false);
        // Stamping today's time marks the daily bonus as claimed until the UTC date changes.
        PlayerPrefs.SetString("daily", System.DateTime.UtcNow.ToString());
        Coin += 100;
    }


    public void CollectX2()
    {
        PlayerPrefs.SetInt("coin", Coin + 200);
        LeanTween.value(gameObject, CallBackGold, Coin, Coin + 200, 1);
        animCoin.Play("run");
        dailyObj.SetActive(false);
        PlayerPrefs.SetString("daily", System.DateTime.UtcNow.ToString());
        Coin += 200;
    }
    public void CloseDaily() {
        dailyObj.SetActive(false);
    }
    public void CallX2() {
       
        // The ad reward only animates the bonus label from 100 to 200 and swaps the collect
        // buttons; the 200 coins are added later, when CollectX2 runs.
        if (AdsControl.Instance.ReadyReward())
        {
            AdsControl.Instance.ShowRewardedAds(() =>
            {
                LeanTween.value(gameObject, CallBackGoldx2, 100, 200, 1);
                collectInvi.SetActive(false);
                collectActive.SetActive(true);
                x2.SetActive(false);
            });
        }
        else
            notads.SetActive(true);
    }
    void CallBackGold(float v) { txtCoin.text = ((int)v).ToString(); }
    void CallBackGoldx2(float v) { txtCoinBonus.text = ((int)v).ToString(); }
    public void Reate() {
        Application.OpenURL("market://details?id=" + "com.example.mainapp");
    }
    public void BuyRemove() {
        IapControl.Instance.BuyProductID("removeads");
    }
    /// <summary>
    /// The coroutine counts down on its own and does not reread the clock; OnApplicationPause
    /// restarts it from the stored gift time so that time spent paused is accounted for.
    /// </summary>
    private IEnumerator Countdowntime(System.TimeSpan v) {

        // Once TotalSeconds reaches zero or below, the loop ends and the timer is hidden.
        while (v.TotalSeconds>0) {
            yield return new WaitForSeconds(1);
            v = v.Subtract(oneSecond);
            timeBonusTxt.text = v.Hours.ToString("00")+":"+ v.Minutes.ToString("00") + ":" + v.Seconds.ToString("00");
        }
        timeBonusTxt.transform.parent.gameObject.SetActive(false);
    }
    /// <summary>
    /// Set while a gift ad is playing, so the resume that follows the ad does not stop or restart
    /// the countdown in the middle of the claim.
    /// </summary>
    bool isShowingGift = false;
    void  OnApplicationPause(bool pause)
    {
        if (!pause && !isShowingGift) {
            if (string.IsNullOrEmpty(PlayerPrefs.GetString("gift")) || System.DateTime.Compare(System.Convert.ToDateTime(PlayerPrefs.GetString("gift")), System.DateTime.UtcNow) <= 0)
            {
                timeBonusTxt.text = "200";
                timeBonusTxt.transform.parent.gameObject.SetActive(false);
                // StopAllCoroutines ends any countdown still running on this behaviour.
                StopAllCoroutines();
            }
            else
            {
                var time = System.Convert.ToDateTime(PlayerPrefs.GetString("gift")).Subtract(System.DateTime.UtcNow);
                timeBonusTxt.transform.parent.gameObject.SetActive(true);
                timeBonusTxt.text = time.Hours.ToString("00") + ":" + time.Minutes.ToString("00") + ":" + time.Seconds.ToString("00");
                StopAllCoroutines();
                StartCoroutine(Countdowntime(time));
            }
        }
    }
    public void ShowCoinGift() {
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("gift"))||System.DateTime.Compare(System.Convert.ToDateTime(PlayerPrefs.GetString("gift")), System.DateTime.UtcNow) <= 0)
        {
            if (AdsControl.Instance.ReadyReward())
            {
                isShowingGift = true;
                AdsControl.Instance.ShowRewardedAds(() =>
                {
                    timeBonusTxt.transform.parent.gameObject.SetActive(true);
                    // Stores the end of the cooldown, six hours after the claim, which Start and
                    // OnApplicationPause read back.
                    PlayerPrefs.SetString("gift",System.DateTime.UtcNow.AddHours(6).ToString());
                    timeBonusTxt.text = "06:00:00"; 
                    PlayerPrefs.SetInt("coin", Coin + 200);
                    LeanTween.value(gameObject, CallBackGold, Coin, Coin + 200, 1);
                    animCoin.Play("run");
                    Coin += 200;
                    // The new countdown starts in step with the six hours just stored.
                    StartCoroutine(Countdowntime(new System.TimeSpan(6,0,0)));
                    isShowingGift = false;
                });
            }
            else
                notads.SetActive(true);
        }
        else
            comback.SetActive(true);
    }
    /// <summary>
    /// kiểm tra app đã đuợc cài đặt hay chưa
    /// </summary>
    public static bool CheckInstallPackage(string bundleID)
    {
        // These Android calls reach the current activity's package manager;
        // getLaunchIntentForPackage returns null for a package that is not installed.
        AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");

        Debug.Log(" ********LaunchOtherApp "+"");
        AndroidJavaObject launchIntent = null;
        try
        {
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
        }
        catch (System.Exception ex)
        {
            Debug.Log("exception" + ex.Message);
        }
        if (launchIntent == null)
            return false;
        return true;
    } 
    public void OpenMoreGame() {
        moergame.SetActive(true);
        // The integer Random.Range excludes its maximum, so this picks 0 or 1 and shows one of the
        // two banners, each about half the time.
        if (Random.Range(0, 2) == 0)
        {
            banner1.SetActive(true);
            banner2.SetActive(false);
        }
        else
        {
            banner1.SetActive(false);
            banner2.SetActive(true);
        }
    }
    public void ClickMoreGame()
    {
        Application.OpenURL("market://details?id=" + "com.example.partnerapp");
    }
    public void CloseMoreGame() {
        moergame.SetActive(false);
        // Closing the panel leads into the daily bonus, the same step Start takes directly when
        // the partner app is present.
        OnDaily();
    }
    
}
