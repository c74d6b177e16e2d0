/*
 * Callbacks the caller supplies for ad events; each defaults to a no-op, so unset ones do nothing.
 */
using System;
using Garvotor.Ads.Formats;

namespace Garvotor.Ads.Framework {

    public class AdEvents {
        public Action OnClose = () => { };
        public Action OnLeavingApplication = () => { };
        public Action<RewardedVideoReward> OnReward = (_) => { };
    }
}
