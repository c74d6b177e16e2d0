/*
 * Provider capability to request a banner ad for a placement, delivered asynchronously through an
 * observable.
 */
using Garvotor.Ads.Framework;
using Garvotor.Ads.Formats;
using Functional.Maybe;
using System;

namespace Garvotor.Ads.Providers
{
    public interface IBannerProvider : IAdsProvider
    {
        IObservable<IBanner> RequestBanner(Placement placement);
    }
}
