/*
 * The constructor caches the current activity and the jg.b.Rewarded Java class, and each method
 * calls a static method on that class. setRewardedVideoListener registers an AdRewardedListener
 * proxy around the stored RAdListener, and load, reward and close callbacks come back through that
 * proxy.
 */
using UnityEngine;
using SDK.Common;

namespace SDK.Android
{
	class AndroidRewaredAdClient : RewardedAdClient
	{

		private AndroidJavaObject activity=null;
		private AndroidJavaClass ads = null;

		private RAdListener listener;

		public AndroidRewaredAdClient ( RAdListener listener )
		{
			this.listener = listener;
			AndroidJavaClass unityPlayerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			activity = unityPlayerClass.GetStatic<AndroidJavaObject> ("currentActivity");
			ads = new AndroidJavaClass ("jg.b.Rewarded");
		}

		public void setRewardedVideoListener(){
			ads.CallStatic ("setRewardedVideoListener", new object[] { new AdRewardedListener(listener)});
		}

		public string getRewardedAdsInfo()
		{
			return ads.CallStatic<string> ("getRewardedAdsInfo", new object[]{ activity });
		}

		/// <summary>
		/// Unlike the interstitial client, these calls pass the activity first and the ad id
		/// second.
		/// </summary>
		public void loadRewarded (string video_ads_id)
		{
			ads.CallStatic ("loadRewarded", new object[]{ activity, video_ads_id});
		}

		public void loadAndShowRewarded (string video_ads_id)
		{
			ads.CallStatic ("loadAndShowRewarded", new object[]{ activity, video_ads_id});
		}

		public void showRewarded ()
		{
			ads.CallStatic ("showRewarded", new object[]{ activity});		
		}
	}
}
