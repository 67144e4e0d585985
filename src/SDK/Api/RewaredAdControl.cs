/*
 * The constructor gets a platform client from SDKClientFactory and passes itself as the
 * RAdListener. Client callbacks therefore come back into its explicit interface methods, which
 * re-raise them as C# events. Both load methods use AdsControl.IDRewarded as the ad id.
 */
using System;
using SDK.Common;

namespace SDK.Api
{
	public class RewaredAdControl :RAdListener
	{

		/// <summary>
		/// Each event starts with an empty delegate, so raising it with no subscribers does not
		/// throw.
		/// </summary>
		public event EventHandler<AdListenerEventAgr> AdRewardedVideoAdFailedToLoad = delegate{};
		public event EventHandler<EventArgs> AdRewardedFinish = delegate{};
		public event EventHandler<EventArgs> AdRewardedVideoAdLoaded = delegate{};
		public event EventHandler<EventArgs> AdRewardedVideoCloseWithoutRewarded = delegate{};

		private RewardedAdClient client;

        public RewaredAdControl()
        {
			client = SDKClientFactory.GetRewardedAdClient(this);
		}

		public string getRewardedAdsInfo()
		{
			return client.getRewardedAdsInfo ();
		}


		public void setRewardedVideoListener(){
			client.setRewardedVideoListener ();
		}

		public void loadRewarded(){
			client.loadRewarded (AdsControl.IDRewarded);
		}

		public void loadAndShowRewarded(){
			client.loadAndShowRewarded(AdsControl.IDRewarded);
		}

		public void showRewarded(){
			client.showRewarded();
		}
		

		void RAdListener.onRewardedVideoAdFailedToLoad(string param)
		{
			// Only param is filled in; adsType and error are empty strings, so a handler that
			// reads error gets an empty string.
			AdListenerEventAgr ev = new AdListenerEventAgr{
				adsType = String.Empty,
				param = param,
				error =String.Empty
			};
			AdRewardedVideoAdFailedToLoad(this,ev);
		}

		void RAdListener.onRewarded()
		{
			AdRewardedFinish(this,EventArgs.Empty);
		}

		void RAdListener.onRewardedVideoAdLoaded()
		{
			AdRewardedVideoAdLoaded(this,EventArgs.Empty);
		}

		void RAdListener.onVideoCloseWithOutRewarded()
		{
			AdRewardedVideoCloseWithoutRewarded(this,EventArgs.Empty);
		}
	}
}
