/*
 * The constructor stores the IAdListener and caches the current activity, the jg.b.AdConfig class
 * and the ad settings class. Each method is one static call on one of those classes. setAdListener
 * wraps the stored listener in an AdListener proxy and hands it to the Java side; that proxy is
 * the only path in this code by which callbacks reach the listener.
 */
using UnityEngine;
using SDK.Common;

namespace SDK.Android
{
	class AndroidInterstitialAdClient : IntertitialAdClient
	{

		private AndroidJavaObject activity=null;
		private AndroidJavaClass ads = null;
		private AndroidJavaClass adSetting =null;

		private IAdListener listener;

		public AndroidInterstitialAdClient ( IAdListener listener )
		{
			this.listener = listener;
			AndroidJavaClass unityPlayerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			activity = unityPlayerClass.GetStatic<AndroidJavaObject> ("currentActivity");
			ads = new AndroidJavaClass ("jg.b.AdConfig");
			adSetting = new AndroidJavaClass ("com.facebook.ads.AdSettings");
		}

		public void setAdListener(){
			ads.CallStatic ("setAdListener", new object[] { new AdListener(listener)});

		}

		/// <summary>
		/// The string overloads pass param before the activity, while the parameterless overloads
		/// pass only the activity.
		/// </summary>
		public void loadAds (string param)
		{
			ads.CallStatic ("loadAds", new object[]{ param, activity });
		}

		public void loadAds(){
			ads.CallStatic ("loadAds", new object[]{ activity });
		}

		public void loadAndShowAds (string param)
		{
			ads.CallStatic ("loadAndShowAds", new object[]{ param, activity });
		}

		public void showAds (string param)
		{
			ads.CallStatic ( "showAds", new object[]{ param, activity});		
		}

		public void showAds(){
			ads.CallStatic ("showAds", new object[]{ activity });
		}

		public void showTest (string str)
		{
		}

		/// <summary>
		/// Registers a test device id through the ad settings class, whereas showTest has an empty
		/// body.
		/// </summary>
		public void addDeviceTest (string str)
		{
			adSetting.CallStatic ("addTestDevice", new object[]{ str});
		}
	
	}
}
