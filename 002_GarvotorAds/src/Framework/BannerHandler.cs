/*
 * Banner variant of AdHandler: it requests through RequestBanner and adds Hide, which acts on the
 * loaded banner whatever its placement.
 */
using System;
using Functional.Maybe;
using Garvotor.Ads.Formats;
using System.Collections.Generic;
using Garvotor.Ads.Providers;
using UniRx;

namespace Garvotor.Ads.Framework {

    public class BannerHandler : AdHandler<IBannerProvider, IBanner> {

        public BannerHandler(IEnumerable<IBannerProvider> providers, IObserver<Exception> errorEmmiter) : base(providers, errorEmmiter) {
        }

        protected override IObservable<IBanner> ProviderRequestHandler(IBannerProvider provider, Placement placement) {
            return provider.RequestBanner(placement);
        }


        /// <summary>
        /// Returns false when no banner is loaded or it has expired; otherwise hides it and returns
        /// true, leaving loadedAd unchanged.
        /// </summary>
        public bool Hide() {
            return loadedAd.SelectOrElse(
                b => {
                    if (b.IsExpired()) return false;

                    b.Hide();
                    return true;
                },
                () => false
            );
        }

    }

}
