// Stand-in for the Java side of the ad SDK (jg.b.AdConfig): interstitials, banner, exit ad, more-app list; every ad
// loads while the network is on, and a load asked for with it off fails.
using System.Collections.Generic;
using System.Linq;
using android.app;
using UnityEngine;

namespace jg.b
{
    public class AdConfig
    {
        // Apps that getMoreApp reports, set by the host. Empty by default.
        public static List<(string icon, string url)> moreApps = new List<(string icon, string url)>();

        private static AndroidJavaProxy listener;
        internal static bool exitAdLoaded;

        static AdConfig()
        {
            Host.OnReset(Reset);
        }

        internal static void Reset()
        {
            moreApps.Clear();
            listener = null;
            exitAdLoaded = false;
        }

        public static void setAdListener(AndroidJavaProxy adListener)
        {
            listener = adListener;
        }

        public static void loadAds(string param, Activity activity)
        {
            Host.Answer(() => Answer("onLoaded", param), () => Answer("onError", param, "No network"));
        }

        public static void loadAds(Activity activity)
        {
            loadAds("", activity);
        }

        public static void loadAndShowAds(string param, Activity activity)
        {
            Host.Answer(() =>
            {
                Answer("onLoaded", param);
                showAds(param, activity);
            }, () => Answer("onError", param, "No network"));
        }

        public static void showAds(string param, Activity activity)
        {
            Debug.Log("Interstitial ad shown: " + param);
            Host.Answer(() => Answer("onDismissed", param));
        }

        public static void showAds(Activity activity)
        {
            showAds("", activity);
        }

        // The listener set at answer time gets the call, as there is only one.
        private static void Answer(string method, params object[] args)
        {
            if (listener != null)
                listener.Invoke(method, args);
        }

        public static void showBanner(Activity activity, int position)
        {
            Debug.Log("Banner shown at position " + position);
        }

        public static void hideBanner(Activity activity)
        {
            Debug.Log("Banner hidden");
        }

        public static void loadExitAds(Activity activity)
        {
            exitAdLoaded = true;
        }

        public static bool isExitAdLoaded()
        {
            return exitAdLoaded && Host.online;
        }

        public static void showExitAds(Activity activity)
        {
            Debug.Log("Exit ad shown");
        }

        // {"apps":[{"icon":"...","url":"..."}]}
        public static string getMoreApp(Activity activity)
        {
            return "{\"apps\":[" + string.Join(",", moreApps.Select(a => "{\"icon\":" + Quote(a.icon) + ",\"url\":" + Quote(a.url) + "}")) + "]}";
        }

        private static string Quote(string s)
        {
            return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }

        public static string getRatingDialog(Activity activity)
        {
            return "";
        }

        public static void onBackPress(Activity activity)
        {
            Debug.Log("Back pressed");
        }

        public static void setDefaultAds(Activity activity, string param, string type, string idads, int first, int next, int freAds, int freBottomAds, int back, int color)
        {
        }

        public static void setDefaultAds(Activity activity, string type, string idads, int first, int next, int freAds, int freBottomAds, int back, int color)
        {
        }
    }
}
