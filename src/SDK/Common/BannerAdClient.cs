/*
 * Banner calls; SDKClientFactory returns the Android banner client for this.
 */
namespace SDK.Common
{
	public interface BannerAdClient
	{
		void showBanner(int position);

		void hideBanner();
	}
}
