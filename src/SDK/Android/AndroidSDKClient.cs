/*
 * The constructor caches the current activity and three Java classes. jg.b.App handles start and
 * init, jg.b.AdConfig handles exit ads, more-app data, the rating dialog and default ad settings,
 * and jg.b.FB handles event tracking. startSDK and initSDK each wrap the stored ISDKListener in a
 * new SDKListener proxy, whose onFinish callback reports back. getMoreApp and getRatingDialog
 * return the Java strings unchanged.
 */
using UnityEngine;
using SDK.Common;

namespace SDK.Android
{
 class AndroidSDKClient : SDKClient 
	{
		private AndroidJavaObject activity=null;
		private AndroidJavaClass sdk= null;
		private	 AndroidJavaClass ads = null;
		private AndroidJavaClass fb_tracking;

		private ISDKListener listener;

		public AndroidSDKClient ( ISDKListener lis )
		{
			listener = lis;
			AndroidJavaClass unityPlayerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			activity = unityPlayerClass.GetStatic<AndroidJavaObject> ("currentActivity");
			sdk = new AndroidJavaClass ("jg.b.App");
			ads = new AndroidJavaClass ("jg.b.AdConfig");
			fb_tracking = new AndroidJavaClass ("jg.b.FB");
		}
		public void startSDK (){
			// start and init both pass the same fixed integer, but in different argument
			// positions: start puts it after the activity, init puts it first.
			sdk.CallStatic ("start", new object[]{ activity, 166,  new SDKListener (listener) });
		}

		public void initSDK(string flurryId, string firebaseAppId , string firebaseKey){
			sdk.CallStatic ("init", new object[]{ 166, activity, flurryId, firebaseAppId,firebaseKey  , new SDKListener (listener) });
		}

		public void initializeAppX( string s1, string s2,string s3,string s4, string s5){
			fb_tracking.CallStatic("initializeAppX",new object[]{activity,s1,s2,s3,s4,s5});
		}
		public void logEvent( string s1, string s2){
			fb_tracking.CallStatic("logEvent",new object[]{ activity,s1,s2});
		}
		public void exitApp ()
		{
			ads.CallStatic ("onBackPress", new object[]{ activity });
		}
		public void showTest (string str)
		{
		}

		public void showExitAds ()
		{
			ads.CallStatic ("showExitAds", new object[]{ activity });
		}

		public void loadExitAds(){
			ads.CallStatic ("loadExitAds",new object[]{activity});
		}

		public bool isExitAdLoaded(){
			// This call passes no activity, unlike the other AdConfig calls.
			return ads.CallStatic<bool> ("isExitAdLoaded",new object[]{});
		}

		public string getMoreApp(){
			return ads.CallStatic<string> ("getMoreApp", new object[]{ activity });
		}
		public string getRatingDialog(){
			return ads.CallStatic<string> ("getRatingDialog", new object[]{ activity });
		}

		/// <summary>
		/// Both overloads call the same Java method name. This one sends param right after the
		/// activity, while the other leaves it out, so the two differ only in argument count.
		/// </summary>
		public void setDefaultAds(string param,string type , string idads , int first, int next ,int freAds , int freBottomAds ,int back ,int color){
			ads.CallStatic ("setDefaultAds", new object[]{ activity,param,type,idads,first,next,freAds,freBottomAds,back ,color });
		}

		public void setDefaultAdsAllParam( string type , string idads , int first, int next ,int freAds , int freBottomAds ,int back ,int color){
			ads.CallStatic ("setDefaultAds", new object[]{ activity,type,idads,first,next,freAds,freBottomAds,back ,color });
		}



	}

}
