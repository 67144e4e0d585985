/*
 * Forwards load and show requests to the interstitial client that SDKClientFactory builds around
 * this object, and raises the matching event when the client calls back; every event gives an
 * empty adsType and only AdError carries error text.
 */
using System;
using SDK.Common;

namespace SDK.Api
{
	/// <summary>
	/// Wraps the platform interstitial client and turns its IAdListener callbacks into C# events.
	/// param is the placement name the caller passed, handed back unchanged.
	/// </summary>
	public class InterstitialAdControl : IAdListener
	{
		/// <summary>
		/// Each event starts with an empty delegate, so raising it with no subscribers does not
		/// throw.
		/// </summary>
		public event EventHandler<AdListenerEventAgr> AdLoaded = delegate{};
		public event EventHandler<AdListenerEventAgr> AdError = delegate{};
		public event EventHandler<AdListenerEventAgr> AdDismissed = delegate{};

		private IntertitialAdClient client;

		public InterstitialAdControl()
		{
			client = SDKClientFactory.GetInterstitialAdClient(this);
		}

		public void setAdListener(){
			client.setAdListener ();
		}

		public void loadAds(string param){
			client.loadAds (param);
		}

		public void showAds(string param){
			client.showAds (param);
		}

		public void loadAndShowAds(string param){
			client.loadAndShowAds (param);
		}

		/// <summary>
		/// Unlike showAds(param), this calls the client's overload that takes no placement name.
		/// </summary>
		public void showTimeAds(){
			client.showAds ();
		}

		void IAdListener.onLoaded(string param)
		{
			AdListenerEventAgr ev = new AdListenerEventAgr{
				adsType = String.Empty,
				param = param,
				error = String.Empty
			};
			AdLoaded(this,ev);
		}

		void IAdListener.onError(string param, string error)
		{
			AdListenerEventAgr ev = new AdListenerEventAgr{
				adsType = String.Empty,
				param = param,
				error = error
			};
			AdError(this,ev);
		}

		void IAdListener.onDismissed(string param)
		{
			AdListenerEventAgr ev = new AdListenerEventAgr{
				adsType = String.Empty,
				param = param,
				error = String.Empty
			};
			AdDismissed(this,ev);
		}
	}
}
