/*
 * Wraps a banner client obtained once from SDKClientFactory and forwards show and hide calls to
 * it.
 */
using SDK.Api;
using SDK.Common;
using UnityEngine;

namespace SDK.Api
{
    public class BannerAdControl
    {
        BannerAdClient client;

        public BannerAdControl()
        {
            client = SDKClientFactory.GetIAdBannerClient();
        }

        public void showBanner(int position)
        {
            // The position value is passed through unchanged.
            client.showBanner(position);
        }

        public void hideBanner()
        {
            client.hideBanner();
        }
    }
}
