using System;
using System.Collections.Generic;
using SDK.Common;
using UnityEngine;

namespace SDK.Api
{
	/// <summary>
	/// Wraps the platform SDK client: init, exit ads, rating dialog and event logging. The init
	/// callback arrives as the onFinish event.
	/// </summary>
	public class SDKControl : ISDKListener
	{
		public event EventHandler<SDKInitListenerEventArgs> onFinish = delegate{};

		private SDKClient client;

		/// <summary>
		/// Shape of the getMoreApp JSON: {"apps":[{"icon":"...","url":"..."}]}.
		/// </summary>
		[Serializable]
		private class MoreAppList
		{
			public List<MoreAppObject> apps;
		}

		public SDKControl()
		{
			client = SDKClientFactory.GetSDKClient(this);
		}

		public void initSDK(string key, string firebaseAppId, string apiKey){
			client.initSDK (key, firebaseAppId, apiKey);
		}

		public string getRatingDialog(){
			return client.getRatingDialog ();
		}

		public bool isExitAdsLoad(){
			return client.isExitAdLoaded ();
		}

		public void showExitAds(){
			client.showExitAds ();
		}

		public void LogEventFirebase(string name, string value){
			client.logEvent (name, value);
		}

		public void RateGame(){
			Application.OpenURL ("market://details?id=" + Application.identifier);
		}

		void ISDKListener.onFinish(int paramInt, string paramString)
		{
			// The more-app list is ready once init has finished, so it is read here, before the
			// handlers run.
			AdsControl.listMoreApp = JsonUtility.FromJson<MoreAppList> (client.getMoreApp ()).apps;
			SDKInitListenerEventArgs ev = new SDKInitListenerEventArgs{
				paramInt = paramInt,
				paramString = paramString
			};
			onFinish(this,ev);
		}
	}
}
