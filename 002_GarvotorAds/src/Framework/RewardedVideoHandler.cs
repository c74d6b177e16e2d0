/*
 * Rewarded video variant of AdHandler: it requests through RequestRewardedVideo. Besides the close
 * and leaving events, it passes each reward to the caller's OnReward on the main thread and keeps
 * it as LastReward.
 */
using System;
using Garvotor.Ads.Formats;
using System.Collections.Generic;
using Garvotor.Ads.Providers;
using UniRx;
using Functional.Maybe;

namespace Garvotor.Ads.Framework {

    public class RewardedVideoHandler : AdHandler<IRewardedVideoProvider, IRewardedVideo> {

        public RewardedVideoHandler(IEnumerable<IRewardedVideoProvider> providers, IObserver<Exception> errorEmmiter) : base(providers, errorEmmiter) {
        }

        public Maybe<RewardedVideoReward> LastReward {
            get { return lastReward; }
        }

        /// <summary>
        /// Nothing until the first reward arrives; after that it holds the latest reward from any
        /// shown video.
        /// </summary>
        private Maybe<RewardedVideoReward> lastReward = Maybe<RewardedVideoReward>.Nothing;

        protected override IObservable<IRewardedVideo> ProviderRequestHandler(IRewardedVideoProvider provider, Placement placement) {
            return provider.RequestRewardedVideo(placement);
        }

        override protected void SubscribeEvents(IRewardedVideo ad, AdEvents events) {
            base.SubscribeEvents(ad, events);

            ad.OnReward
              .ObserveOnMainThread()
              .Subscribe(reward => {
                  // The reward is stored before the callback runs, so OnReward handlers can
                  // already read it through LastReward.
                  lastReward = reward.ToMaybe();
                  events.OnReward(reward);
              });
        }

    }
}
