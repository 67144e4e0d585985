// Stand-in for the Java side of the ad SDK (jg.b.Rewarded): rewarded videos that load and reward while the network
// is on; a load asked for with it off fails.
using android.app;
using UnityEngine;

namespace jg.b
{
    public class Rewarded
    {
        private static AndroidJavaProxy listener;

        static Rewarded()
        {
            Host.OnReset(Reset);
        }

        internal static void Reset()
        {
            listener = null;
        }

        public static void setRewardedVideoListener(AndroidJavaProxy videoListener)
        {
            listener = videoListener;
        }

        public static string getRewardedAdsInfo(Activity activity)
        {
            return "";
        }

        public static void loadRewarded(Activity activity, string videoAdsId)
        {
            Host.Answer(() => Answer("onRewardedVideoAdLoaded"), () => Answer("onRewardedVideoAdFailedToLoad", "No network"));
        }

        public static void loadAndShowRewarded(Activity activity, string videoAdsId)
        {
            Host.Answer(() =>
            {
                Answer("onRewardedVideoAdLoaded");
                showRewarded(activity);
            }, () => Answer("onRewardedVideoAdFailedToLoad", "No network"));
        }

        public static void showRewarded(Activity activity)
        {
            Debug.Log("Rewarded video shown");
            Host.Answer(() => Answer("onRewarded"));
        }

        private static void Answer(string method, params object[] args)
        {
            if (listener != null)
                listener.Invoke(method, args);
        }
    }
}
