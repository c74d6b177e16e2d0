/*
 * Provider capability to request a rewarded video for a placement, delivered asynchronously
 * through an observable.
 */
using Garvotor.Ads.Framework;
using Garvotor.Ads.Formats;
using System;

namespace Garvotor.Ads.Providers
{
    public interface IRewardedVideoProvider : IAdsProvider
    {
        IObservable<IRewardedVideo> RequestRewardedVideo(Placement placement);
    }
}
