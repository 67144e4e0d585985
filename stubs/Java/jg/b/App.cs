// Stand-in for the Java side of the ad SDK (jg.b.App): starts the SDK and reports onFinish on a later frame,
// when the network is on; the exit ad is loaded from then on.
using android.app;
using UnityEngine;

namespace jg.b
{
    public class App
    {
        public static void init(int version, Activity activity, string flurryId, string firebaseAppId, string firebaseKey, AndroidJavaProxy listener)
        {
            Debug.Log("SDK init");
            Host.Answer(() => Finish(listener));
        }

        public static void start(Activity activity, int version, AndroidJavaProxy listener)
        {
            Debug.Log("SDK start");
            Host.Answer(() => Finish(listener));
        }

        private static void Finish(AndroidJavaProxy listener)
        {
            AdConfig.exitAdLoaded = true;
            listener.Invoke("onFinish", new object[] { 1, "success" });
        }
    }
}
