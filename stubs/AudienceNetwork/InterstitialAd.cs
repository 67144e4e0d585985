// Stand-in for Audience Network (AudienceNetwork.InterstitialAd): an ad service whose ads load while the network is on and play to the end.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public class InterstitialAd
    {
        public Action InterstitialAdDidLoad;
        public Action<string> InterstitialAdDidFailWithError;
        public Action InterstitialAdWillLogImpression;
        public Action InterstitialAdDidClick;
        public Action InterstitialAdDidClose;
        public Action interstitialAdActivityDestroyed;

        bool disposed;

        public InterstitialAd(string placementId)
        {
        }

        public void Register(GameObject gameObject)
        {
        }

        /// <summary>
        /// Loading succeeds while the network is on: DidLoad comes on a later frame. With it off,
        /// DidFailWithError comes instead.
        /// </summary>
        public void LoadAd()
        {
            Host.Answer(() =>
            {
                if (disposed)
                {
                    return;
                }
                if (InterstitialAdDidLoad != null)
                {
                    InterstitialAdDidLoad();
                }
            }, () =>
            {
                if (!disposed && InterstitialAdDidFailWithError != null)
                {
                    InterstitialAdDidFailWithError("Network Error");
                }
            });
        }

        /// <summary>
        /// The ad plays to its end: DidClose comes on a later frame.
        /// </summary>
        public void Show()
        {
            Host.Later(() =>
            {
                if (disposed)
                {
                    return;
                }
                if (InterstitialAdDidClose != null)
                {
                    InterstitialAdDidClose();
                }
            });
        }

        public void Dispose()
        {
            disposed = true;
        }
    }
}
