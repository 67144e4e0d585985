// Stand-in for Audience Network (AudienceNetwork.RewardedVideoAd): an ad service whose videos load while the network is on and play to the end.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public class RewardedVideoAd
    {
        public Action RewardedVideoAdDidLoad;
        public Action<string> RewardedVideoAdDidFailWithError;
        public Action RewardedVideoAdWillLogImpression;
        public Action RewardedVideoAdDidClick;
        public Action RewardedVideoAdDidSucceed;
        public Action RewardedVideoAdComplete;
        public Action RewardedVideoAdDidClose;
        public Action RewardedVideoAdActivityDestroyed;

        bool disposed;

        public RewardedVideoAd(string placementId)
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
                if (RewardedVideoAdDidLoad != null)
                {
                    RewardedVideoAdDidLoad();
                }
            }, () =>
            {
                if (!disposed && RewardedVideoAdDidFailWithError != null)
                {
                    RewardedVideoAdDidFailWithError("Network Error");
                }
            });
        }

        /// <summary>
        /// The video plays to its end: Complete then DidClose come on a later frame.
        /// </summary>
        public void Show()
        {
            Host.Later(() =>
            {
                if (disposed)
                {
                    return;
                }
                if (RewardedVideoAdComplete != null)
                {
                    RewardedVideoAdComplete();
                }
                if (RewardedVideoAdDidClose != null)
                {
                    RewardedVideoAdDidClose();
                }
            });
        }

        public void Dispose()
        {
            disposed = true;
        }
    }
}
