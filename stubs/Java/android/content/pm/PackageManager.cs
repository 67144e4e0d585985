// Stand-in for the Java side of the ad SDK (android.content.pm.PackageManager): only the apps the host installs are there.
using System.Collections.Generic;
using UnityEngine;

namespace android.content.pm
{
    public class PackageManager
    {
        // Packages installed on the device, set by the host. None by default.
        public static readonly HashSet<string> installed = new HashSet<string>();

        static PackageManager()
        {
            Host.OnReset(installed.Clear);
        }

        // An installed app has a launch intent, here a plain object.
        public object getLaunchIntentForPackage(string packageName)
        {
            return installed.Contains(packageName) ? new object() : null;
        }
    }
}
