/*
 * SDK calls SDKControl forwards to; getMoreApp gives the JSON it parses after init.
 */
namespace SDK.Common
{
	public interface SDKClient
	{
		void initSDK(string flurryId, string firebaseAppId, string firebaseKey);

		void logEvent(string s1, string s2);

		void showExitAds();

		bool isExitAdLoaded();

		string getMoreApp();

		string getRatingDialog();
	}
}
