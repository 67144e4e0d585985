/*
 * Sets up a rewarded-video test screen. Start replaces the shared AdsControl.rewardAds with a new
 * controller, registers its listener, and subscribes four handlers that write each outcome into
 * txtCheckCompleted: failed to load, loaded, closed early, or finished. The public Load, Show and
 * LoadAndShow methods forward to that static controller, so they depend on Start having run, and
 * each later Start replaces it again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SDK.Api;

public class RewardedScript : MonoBehaviour
{
    public Text txtCheckCompleted;

    // Use this for initialization
    void Start()
    {
        // Placeholder text that stays until the first rewarded event overwrites it.
        txtCheckCompleted.text = "AAAAAAAAA";


        Debug.Log("Khoi tao va set event rewared");

        AdsControl.rewardAds = new RewaredAdControl();
        AdsControl.rewardAds.setRewardedVideoListener();
        AdsControl.rewardAds.AdRewardedVideoAdFailedToLoad += HandleVideoFailToLoad;
        AdsControl.rewardAds.AdRewardedFinish += HandleVideoFinish;
        AdsControl.rewardAds.AdRewardedVideoAdLoaded += HandleVideoAdLoaded;
        AdsControl.rewardAds.AdRewardedVideoCloseWithoutRewarded += HandleVideoAdsCloseBeforeRewarded;

    }

    public void HandleVideoFailToLoad(object sender, AdListenerEventAgr args)
    {
        Debug.Log("Load Admob video fail");
        txtCheckCompleted.text = "Load Admob video fail" + args.ToString();
    }

    public void HandleVideoAdLoaded(object sender, EventArgs args)
    {
        Debug.Log("Load Admob video completed");
        txtCheckCompleted.text = "Load Admob video completed" ;
    }

    public void HandleVideoAdsCloseBeforeRewarded(object sender, EventArgs args)
    {
        txtCheckCompleted.text = "Closed Video ads.";
        
    }

    /// <summary>
    /// Raised through AdRewardedFinish, which RewaredAdControl fires when the Java side reports
    /// onRewarded.
    /// </summary>
    public void HandleVideoFinish(object sender, EventArgs args)
    {
        txtCheckCompleted.text = "XEM xong Video Ads ";
        Debug.Log("Xem xong video - Show phần thưởng");

    }

    public void LoadRewarded()
    {
        AdsControl.rewardAds.loadRewarded();
    }

	public void ShowRewarded()
    {
        AdsControl.rewardAds.showRewarded();
    }

    public void LoadAndShowRewarded()
    {
        AdsControl.rewardAds.loadAndShowRewarded();
    }

  


    // Update is called once per frame
    void Update()
    {

    }
}
