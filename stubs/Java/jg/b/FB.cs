// Stand-in for the Java side of the ad SDK (jg.b.FB): Facebook app tracking; events are only logged.
using android.app;
using UnityEngine;

namespace jg.b
{
    public class FB
    {
        public static void initializeAppX(Activity activity, string s1, string s2, string s3, string s4, string s5)
        {
            Debug.Log("FB tracking initialized");
        }

        public static void logEvent(Activity activity, string name, string value)
        {
            Debug.Log("Event logged: " + name + " " + value);
        }
    }
}
