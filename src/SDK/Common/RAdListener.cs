/*
 * Rewarded-video callbacks; SDKClientFactory hands this listener to the Android rewarded client.
 */
namespace SDK.Common
{
	public interface RAdListener
	{
		void onRewarded();

		void onRewardedVideoAdLoaded();

		void onVideoCloseWithOutRewarded();

		void onRewardedVideoAdFailedToLoad(string param);
	}
}
