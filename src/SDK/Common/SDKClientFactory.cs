using SDK.Android;

namespace SDK.Common
{
	/// <summary>
	/// Hands out the platform clients. Only the Android clients exist, so every call returns one.
	/// </summary>
	public class SDKClientFactory
	{
		public static BannerAdClient GetIAdBannerClient()
		{
			return new AndroidBannerAdClient();
		}

		public static IntertitialAdClient GetInterstitialAdClient(IAdListener listener)
		{
			return new AndroidInterstitialAdClient(listener);
		}

		public static RewardedAdClient GetRewardedAdClient(RAdListener listener)
		{
			return new AndroidRewaredAdClient(listener);
		}

		public static SDKClient GetSDKClient(ISDKListener listener)
		{
			return new AndroidSDKClient(listener);
		}
	}
}
