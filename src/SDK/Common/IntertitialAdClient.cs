/*
 * Interstitial calls InterstitialAdControl forwards; parameterless showAds backs its showTimeAds.
 */
namespace SDK.Common
{
	public interface IntertitialAdClient
	{
		void setAdListener();

		void loadAds(string param);

		void loadAndShowAds(string param);

		void showAds(string param);

		void showAds();
	}
}
