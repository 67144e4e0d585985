using System.Collections;
using System.Collections.Generic;
using AudienceNetwork;
using SDK.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AdsControl : MonoBehaviour
{
    public static AdsControl Instance = null;
    private AudienceNetwork.RewardedVideoAd rewardedVideoAd;
    private bool isLoadedFBRewarded;
    private InterstitialAd interstitialAd;
    private bool isLoadedFBInter;
    private bool isLoadingFBInter;
    public static SDKControl sdkControl;

    public static List<MoreAppObject> listMoreApp;

    public static RewaredAdControl rewardAds;

    public static string dataUnityJson;
    public static string IDRewarded;

    public InterstitialAdControl interAdControl;

    public GameObject popupNetwork;
    public Button btnStartGame;
    public bool isLoadedAds;
    private string adsInterPos;
    private void Awake()
    {
        popupNetwork.SetActive(false);
        StartCoroutine ("CheckNetWorkError1");
        sdkControl = new SDKControl();
        isLoadedAds = false;
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize("YOUR_UNITY_GAME_ID");
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        try
        {
            sdkControl.initSDK ("YOUR_SDK_KEY", "YOUR_FIREBASE_APP_ID", "YOUR_GOOGLE_API_KEY");

            IDRewarded = string.Empty;
            sdkControl.onFinish += HandleOnFinish;
            interAdControl = new InterstitialAdControl();
            interAdControl.setAdListener ();
            interAdControl.AdLoaded += onAdLoaded;
            interAdControl.AdError += onAdError;
            interAdControl.AdDismissed += InterAdControl_AdDismissed;
        }
        catch (System.Exception ex)
        {
            Debug.Log("Crash : " + ex.Message);
            StopCoroutine("CheckNetWorkError1");
            SceneManager.LoadScene(1);
        }


    }

    // Use this for initialization
    void Start()
    {

    }
    IEnumerator CheckNetWorkError1()
    {
        yield return new WaitForSeconds(7f);
        popupNetwork.SetActive(true);
        btnStartGame.onClick.AddListener(TaskOnClickPopUp);
    }
    IEnumerator CheckNetWorkError2()
    {
        yield return new WaitForSeconds(7f);
        popupNetwork.SetActive(true);
        btnStartGame.onClick.AddListener(TaskOnClickPopUp);
    }
    void TaskOnClickPopUp()
    {
        SceneManager.LoadScene(1);
    }

    public void ShowAdsInter(string param)
    {
        if (PlayerPrefs.GetInt("removeads") == 1) return;
        adsInterPos = param;
        if (isLoadedAds)
        {
            interAdControl.showAds(param);
            isLoadedAds = false;
        }
        else if (isLoadedFBInter)
        {
            interstitialAd.Show();
            isLoadedFBInter = false;
        }
        else
        {
            if (Advertisement.IsReady("video"))
            {
                Advertisement.Show("video", new ShowOptions()
                {
                    resultCallback = delegate (ShowResult res)
                    {
                        if (adsInterPos == "game_play")
                        {
                            if (UIControl.Instance.popupRemoveAds != null)
                            {
                                if (PlayerControl.Instance.isWin)
                                {
                                    PlayerPrefs.SetInt("countWin", PlayerPrefs.GetInt("countWin") + 1);
                                    if (PlayerPrefs.GetInt("countWin") >= 3 && PlayerPrefs.GetInt("selectlevel") >= 4)
                                    {
                                        PlayerPrefs.SetInt("countWin", 0);
                                        UIControl.Instance.popupRemoveAds.SetActive(true);
                                    }
                                }
                                else
                                {
                                    if (PlayerPrefs.GetInt("selectlevel") >= 4)
                                        PlayerPrefs.SetInt("countWin", 0);
                                }
                            }
                        }
                    }
                });
            }
        }
    }

    public void LoadAdsInter(string param)
    {
        if (PlayerPrefs.GetInt("removeads") == 1) return;
        if (param == "game_play")
        {
            if (!isLoadedFBInter && !isLoadedAds)
                interAdControl.loadAds(param);
        }
    }

    /// <summary>
    /// Return true neu ready
    /// </summary>
    public bool ReadyReward()
    {
        if (isLoadedFBRewarded)
        {
            return true;
        }
        else
        {
            if (Advertisement.IsReady("rewardedVideo"))
            {
                return true;
            }
        }
        return false;
    }

    private System.Action action;
    public void ShowRewardedAds(System.Action action1)
    {
        action = action1;
        if (isLoadedFBRewarded)
        {
            rewardedVideoAd.Show();
            isLoadedFBRewarded = false;
        }
        else
        {
            if (Advertisement.IsReady("rewardedVideo"))
            {
                Advertisement.Show("rewardedVideo", new ShowOptions()
                {
                    resultCallback = delegate (ShowResult res)
                    {
                        if (res == ShowResult.Finished)
                            action.Invoke();
                        LoadRewardedVideo();

                    }
                });
            }
        }
    }
    public void HandleOnFinish(System.Object sender, SDKInitListenerEventArgs args)
    {
        Debug.Log("Finish init sdk " + args.paramInt + "  " + args.paramString);
        if (PlayerPrefs.GetInt("removeads") == 0)
        {
            if (Application.loadedLevelName == "splpage")
            {
                interAdControl.loadAds("start_app");
                StopCoroutine("CheckNetWorkError1");
                StartCoroutine("CheckNetWorkError2");
            }
        }
        Debug.Log("cccccccc");
    }
    public void onAdLoaded(System.Object sender, AdListenerEventAgr arg)
    {
        Debug.Log("dddddd");
        if (arg.param == "start_app")
        {
            if (PlayerPrefs.GetInt("removeads") == 0)
            {
                StopCoroutine("CheckNetWorkError2");
                if (Application.loadedLevelName == "splpage")
                {
                    SceneManager.LoadScene(1);
                }
                interAdControl.showAds("start_app");
            }
        }
        else
        {
            isLoadedAds = true;
        }
    }
    
    public void onAdError(System.Object sender, AdListenerEventAgr arg)
    {
        Debug.Log("eeeeeeee");   
        if (arg.param == "start_app")
        {
            Debug.Log("Load ads error " + arg.error);
            StopCoroutine("CheckNetWorkError2");
            if (Application.loadedLevelName == "splpage")
            {
                SceneManager.LoadScene(1);
                if (Advertisement.IsReady("video"))
                {
                    Advertisement.Show("video");
                }
            }
        }
        else
        {
            isLoadedAds = false;
            if (!isLoadedFBInter)
            {
                LoadInterstitialInGame();
            }

        }

    }
    private void InterAdControl_AdDismissed(object sender, AdListenerEventAgr e)
    {
        if (e.param == "game_play")
        {
            if (UIControl.Instance.popupRemoveAds != null)
            {
                if (PlayerControl.Instance.isWin)
                {
                    PlayerPrefs.SetInt("countWin", PlayerPrefs.GetInt("countWin") + 1);
                    if (PlayerPrefs.GetInt("countWin") >= 3 && PlayerPrefs.GetInt("selectlevel") >= 4)
                    {
                        PlayerPrefs.SetInt("countWin", 0);
                        UIControl.Instance.popupRemoveAds.SetActive(true);
                    }
                }
                else
                {
                    if (PlayerPrefs.GetInt("selectlevel") >= 4)
                        PlayerPrefs.SetInt("countWin", 0);
                }
            }
        }
    }
    public void LoadInterstitialInGame()
    {
        if (this.interstitialAd != null)
        {
            this.interstitialAd.Dispose();
        }
        this.interstitialAd = new InterstitialAd("YOUR_FB_INTERSTITIAL_PLACEMENT_ID");

        this.interstitialAd.Register(this.gameObject);

        // Set delegates to get notified on changes or when the user interacts with the ad.
        this.interstitialAd.InterstitialAdDidLoad = delegate ()
        {
            Debug.Log("Interstitial ad loaded.");
            this.isLoadedFBInter = true;
            this.isLoadingFBInter = false;
        };

        this.interstitialAd.InterstitialAdDidFailWithError = delegate (string error)
        {
            Debug.Log("Interstitial ad failed to load with error: " + error);
        };
        this.interstitialAd.InterstitialAdWillLogImpression = delegate ()
        {
            Debug.Log("Interstitial ad logged impression.");
        };
        this.interstitialAd.InterstitialAdDidClick = delegate ()
        {
            Debug.Log("Interstitial ad clicked.");
        };
        this.interstitialAd.InterstitialAdDidClose = delegate ()
        {
            if (adsInterPos == "game_play")
            {
                if (UIControl.Instance.popupRemoveAds != null)
                {
                    if (PlayerControl.Instance.isWin)
                    {
                        PlayerPrefs.SetInt("countWin", PlayerPrefs.GetInt("countWin") + 1);
                        if (PlayerPrefs.GetInt("countWin") >= 3 && PlayerPrefs.GetInt("selectlevel") >= 4)
                        {
                            PlayerPrefs.SetInt("countWin", 0);
                            UIControl.Instance.popupRemoveAds.SetActive(true);
                        }
                    }
                    else
                    {
                        if (PlayerPrefs.GetInt("selectlevel") >= 4)
                            PlayerPrefs.SetInt("countWin", 0);
                    }
                }
            }
            if (this.interstitialAd != null)
            {
                this.interstitialAd.Dispose();
            }
        };
        this.interstitialAd.interstitialAdActivityDestroyed = delegate ()
        {
        };
        interstitialAd.LoadAd();
        isLoadingFBInter = true;
    }

    public void ShowInterstitialFB()
    {
        if (isLoadedFBInter)
        {
            interstitialAd.Show();
            isLoadedFBInter = false;
        }
    }
    public void LoadRewardedVideo()
    {
        Debug.Log(99999999999L);
        this.rewardedVideoAd = new AudienceNetwork.RewardedVideoAd("YOUR_FB_REWARDED_PLACEMENT_ID");
        this.rewardedVideoAd.Register(this.gameObject);

        this.rewardedVideoAd.RewardedVideoAdDidLoad = delegate ()
        {
            Debug.Log("RewardedVideo ad loaded.");
            this.isLoadedFBRewarded = true;
        };
        this.rewardedVideoAd.RewardedVideoAdDidFailWithError = delegate (string error)
        {
        };
        this.rewardedVideoAd.RewardedVideoAdWillLogImpression = delegate ()
        {
            Debug.Log("RewardedVideo ad logged impression.");
        };
        this.rewardedVideoAd.RewardedVideoAdDidClick = delegate ()
        {
            Debug.Log("RewardedVideo ad clicked.");
        };
        this.rewardedVideoAd.RewardedVideoAdDidSucceed = delegate ()
        {
            Debug.Log("Rewarded video ad validated by server");
        };
        this.rewardedVideoAd.RewardedVideoAdComplete = delegate ()
        {
            action.Invoke();

        };
        this.rewardedVideoAd.RewardedVideoAdDidClose = delegate ()
        {
            Debug.Log("Rewarded video ad did close.");
            if (this.rewardedVideoAd != null)
            {
                this.rewardedVideoAd.Dispose();
            }
            LoadRewardedVideo();

        };
        this.rewardedVideoAd.RewardedVideoAdActivityDestroyed = delegate ()
        {
        };
        this.rewardedVideoAd.LoadAd();
    }

    void OnDestroy()
    {
        if (this.interstitialAd != null)
        {
            this.interstitialAd.Dispose();
        }
        if (this.rewardedVideoAd != null)
        {
            this.rewardedVideoAd.Dispose();
        }

        Debug.Log("InterstitialAdTest was destroyed!");
    }
}
