// Stand-in for the Java side of the ad SDK (jg.b.App): starts the SDK and reports onFinish on a later frame.
using android.app;
using UnityEngine;

namespace jg.b
{
    public class App
    {
        public static void init(int version, Activity activity, string flurryId, string firebaseAppId, string firebaseKey, AndroidJavaProxy listener)
        {
            Debug.Log("SDK init");
            Host.Later(() => listener.Invoke("onFinish", new object[] { 1, "success" }));
        }

        public static void start(Activity activity, int version, AndroidJavaProxy listener)
        {
            Debug.Log("SDK start");
            Host.Later(() => listener.Invoke("onFinish", new object[] { 1, "success" }));
        }
    }
}
