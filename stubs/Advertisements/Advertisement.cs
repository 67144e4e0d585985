// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad service whose ads are ready while the network is on and
// play to the end.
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

        static Advertisement()
        {
            Host.OnReset(Reset);
        }

        internal static void Reset()
        {
            initialized = false;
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
        /// The ad plays to its end; the result comes on a later frame.
        /// </summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Host.Later(() =>
            {
                if (showOptions != null && showOptions.resultCallback != null)
                {
                    showOptions.resultCallback(ShowResult.Finished);
                }
            });
        }
    }
}
