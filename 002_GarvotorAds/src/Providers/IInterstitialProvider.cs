/*
 * Provider capability to request an interstitial ad for a placement, delivered asynchronously
 * through an observable.
 */
using Garvotor.Ads.Framework;
using Garvotor.Ads.Formats;
using System;

namespace Garvotor.Ads.Providers
{
    public interface IInterstitialProvider : IAdsProvider
    {
        IObservable<IInterstitial> RequestInterstitial(Placement placement);
    }
}
