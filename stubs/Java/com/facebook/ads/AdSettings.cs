// Stand-in for the Java side of the ad SDK (com.facebook.ads.AdSettings): test devices are only logged.
using UnityEngine;

namespace com.facebook.ads
{
    public class AdSettings
    {
        public static void addTestDevice(string deviceId)
        {
            Debug.Log("Test device added: " + deviceId);
        }
    }
}
