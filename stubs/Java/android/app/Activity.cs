// Stand-in for the Java side of the ad SDK (android.app.Activity): the game's activity, only for its package manager.
using android.content.pm;

namespace android.app
{
    public class Activity
    {
        public PackageManager getPackageManager()
        {
            return new PackageManager();
        }
    }
}
