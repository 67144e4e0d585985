/*
 * Receives the Java jg.b.AdsListener callbacks for interstitial ads and forwards each one, with
 * its string arguments unchanged, to the wrapped IAdListener.
 */
using UnityEngine;
using SDK.Common;

namespace SDK.Android
{
	class AdListener : AndroidJavaProxy
	{
		private IAdListener listener;

		internal AdListener(IAdListener listener):base("jg.b.AdsListener"){
			this.listener = listener;
		}

		void onLoaded(string param){
			listener.onLoaded (param);
		}

		void onError(string param,string error){
			listener.onError (param,error);
		}

		void onDismissed(string param){
			listener.onDismissed (param);
		}
	}

}
