// Stand-in for the Java side of the ad SDK (com.unity3d.player.UnityPlayer): holds the current activity.
using android.app;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static Activity currentActivity = new Activity();
    }
}
