/*
 * Looks up the current Unity activity once in the constructor. showBanner and hideBanner then call
 * the matching static methods on jg.b.AdConfig with that activity, and showBanner also passes the
 * position integer.
 */
using UnityEngine;
using SDK.Common;

namespace SDK.Android
{
	class AndroidBannerAdClient : BannerAdClient
	{

		private AndroidJavaObject activity=null;
		private AndroidJavaClass ads = null;

		public AndroidBannerAdClient ()
		{
			AndroidJavaClass unityPlayerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			activity = unityPlayerClass.GetStatic<AndroidJavaObject> ("currentActivity");
			ads = new AndroidJavaClass ("jg.b.AdConfig");
		}


		void BannerAdClient.showBanner (int position)
		{
			ads.CallStatic ( "showBanner", new object[]{ activity,position});
		}

		void BannerAdClient.hideBanner ()
		{
			ads.CallStatic ("hideBanner", new object[]{ activity });
		}
	}
}
