// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad service whose ads are ready while the network is on and
// end as the host says: played to the end unless it sets another result.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed, Skipped, Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool initialized;

        // How the ads shown next end, set by the host (a player may skip one).
        public static ShowResult result = ShowResult.Finished;

        static Advertisement()
        {
            Host.OnReset(Reset);
        }

        internal static void Reset()
        {
            initialized = false;
            result = ShowResult.Finished;
        }

        public static bool isSupported => true;

        public static void Initialize(string gameId)
        {
            initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return initialized && Host.online;
        }

        public static void Show(string placementId)
        {
            Show(placementId, null);
        }

        /// <summary>
        /// The ad ends with the host's result, on a later frame.
        /// </summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Host.Later(() =>
            {
                if (showOptions != null && showOptions.resultCallback != null)
                {
                    showOptions.resultCallback(result);
                }
            });
        }
    }
}
