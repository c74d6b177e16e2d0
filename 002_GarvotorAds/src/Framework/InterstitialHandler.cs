/*
 * Interstitial variant of AdHandler: it only routes requests to the provider's
 * RequestInterstitial, and the base class handles loading, showing and error reporting.
 */
using System;
using Garvotor.Ads.Formats;
using System.Collections.Generic;
using Garvotor.Ads.Providers;

namespace Garvotor.Ads.Framework {

    public class InterstitialHandler : AdHandler<IInterstitialProvider, IInterstitial> {

        public InterstitialHandler(IEnumerable<IInterstitialProvider> providers, IObserver<Exception> errorEmmiter) : base(providers, errorEmmiter) {
        }

        protected override IObservable<IInterstitial> ProviderRequestHandler(IInterstitialProvider provider, Placement placement) {
            return provider.RequestInterstitial(placement);
        }
    }
}
