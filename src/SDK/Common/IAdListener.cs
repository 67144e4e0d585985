/*
 * Callbacks the interstitial client makes; InterstitialAdControl turns them into events.
 */
namespace SDK.Common
{
	public interface IAdListener
	{
		void onLoaded(string param);

		void onError(string param, string error);

		void onDismissed(string param);
	}
}
