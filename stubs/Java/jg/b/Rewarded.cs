// Stand-in for the Java side of the ad SDK (jg.b.Rewarded): rewarded videos that always load and always reward.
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
            Host.Later(() => Answer("onRewardedVideoAdLoaded"));
        }

        public static void loadAndShowRewarded(Activity activity, string videoAdsId)
        {
            Host.Later(() =>
            {
                Answer("onRewardedVideoAdLoaded");
                showRewarded(activity);
            });
        }

        public static void showRewarded(Activity activity)
        {
            Debug.Log("Rewarded video shown");
            Host.Later(() => Answer("onRewarded"));
        }

        private static void Answer(string method)
        {
            if (listener != null)
                listener.Invoke(method, new object[0]);
        }
    }
}
