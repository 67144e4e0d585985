// Stand-in for the Java side of the ad SDK (android.content.pm.PackageManager): no other app is installed.
namespace android.content.pm
{
    public class PackageManager
    {
        public object getLaunchIntentForPackage(string packageName)
        {
            return null;
        }
    }
}
