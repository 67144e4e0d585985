/*
 * Acts as a proxy for the Java jg.b.RewardedVideoListener interface and forwards its four
 * callbacks to the wrapped RAdListener. Only the load-failure callback carries an argument, a
 * single string.
 */
using UnityEngine;
using SDK.Common;

namespace SDK.Android
{
	class AdRewardedListener : AndroidJavaProxy
	{
		private RAdListener listener;

		internal AdRewardedListener(RAdListener listener):base("jg.b.RewardedVideoListener")
		{
			this.listener = listener;
		}

		void onRewarded(){
			listener.onRewarded ();
		}

		void onRewardedVideoAdLoaded(){
			listener.onRewardedVideoAdLoaded ();
		}

		void onVideoCloseWithOutRewarded(){
			listener.onVideoCloseWithOutRewarded ();
		}

		void onRewardedVideoAdFailedToLoad(string param){
			listener.onRewardedVideoAdFailedToLoad (param);
		}
	}
}
