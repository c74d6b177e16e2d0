/*
 * Extends the ad contract with a reward, delivered as an observable event and as an optional
 * value.
 */
using Functional.Maybe;
using System;

namespace Garvotor.Ads.Formats
{
    public interface IRewardedVideo : IAd, System.IDisposable
    {
        IObservable<RewardedVideoReward> OnReward { get; }
        Maybe<RewardedVideoReward> Reward { get; }
    }
}
