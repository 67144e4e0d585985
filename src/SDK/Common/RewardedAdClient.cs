/*
 * Rewarded-video calls; SDKClientFactory.GetRewardedAdClient builds the Android one around an
 * RAdListener.
 */
namespace SDK.Common
{
	public interface RewardedAdClient
	{
		void setRewardedVideoListener();

		string getRewardedAdsInfo();

		void loadRewarded(string video_ads_id);

		void loadAndShowRewarded(string video_ads_id);

		void showRewarded();
	}
}
