// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad service whose ads always play to the end.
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
            isSupported = true;
            initialized = false;
        }

        /// <summary>
        /// True by default; a test may turn it off so the game never initializes ads and none gets
        /// ready.
        /// </summary>
        public static bool isSupported { get; set; } = true;

        public static void Initialize(string gameId)
        {
            initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return initialized;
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
