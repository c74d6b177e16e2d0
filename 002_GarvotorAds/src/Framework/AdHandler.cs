/*
 * Tracks at most one loaded ad of a single format. Request sends the placement to the first
 * provider whose supported mediators include the placement's mediator. Each ad that comes back
 * replaces the stored ad and placement, and the old ad is disposed. Show displays whatever ad is
 * stored. The requesting flag is set when the provider observable is subscribed and cleared when
 * an ad or an error arrives. Failures are not thrown to the caller: they go to the shared error
 * observer, and Show returns false.
 */
using System.Linq;

using Functional.Maybe;
using UniRx;

using Garvotor.Ads.Providers;
using Garvotor.Ads.Formats;
using Garvotor.Ads.Framework.Exceptions;
using System;
using System.Collections.Generic;

namespace Garvotor.Ads.Framework {

    /// <summary>
    /// Subclasses only supply ProviderRequestHandler, which turns a provider and a placement into
    /// an ad observable.
    /// </summary>
    public abstract class AdHandler<P, A>
        where P : IAdsProvider
        where A : IAd {
        protected Maybe<A> loadedAd = Maybe<A>.Nothing;
        private readonly IEnumerable<P> providers;
        private readonly IObserver<Exception> errorEmmiter;
        private Placement loadedAdPlacement;
        private A lastAdShown;
        private bool requesting;

        protected AdHandler(IEnumerable<P> providers, IObserver<Exception> errorEmmiter) {
            this.providers = providers;
            this.errorEmmiter = errorEmmiter;
        }

        abstract protected IObservable<A> ProviderRequestHandler(P provider, Placement placement);

        public void Request(Placement placement) {
            if (IsRequesting()) {
                errorEmmiter.OnNext(new AlreadyRequestingException());
            } else if (NotExpired() && SamePlacement(placement)) {
                errorEmmiter.OnNext(new AlreadyLoadedPlacementAdException());
            } else {
                GetProvider(placement).Match(
                   provider => { HandleRequest(placement, provider); },
                   () => { errorEmmiter.OnNext(new AdsServiceConfigurationException(string.Empty)); }
               );
            }
        }

        public bool Has(Placement placement) {
            return loadedAd.SelectOrElse(x => NotExpired() && SamePlacement(placement), () => false);
        }

        /// <summary>
        /// Shows the loaded ad whichever placement it was requested for.
        /// </summary>
        public bool Show(AdEvents events) {
            Func<Exception, bool> notifyError = (ex) => {
                errorEmmiter.OnNext(ex);
                return false;
            };

            if (!loadedAd.HasValue) {
                return notifyError(new UnavailableAdException());
            }

            if (loadedAd.Value.IsExpired()) {
                return notifyError(new ExpiredAdException());
            }

            var ad = loadedAd.Value;

            // Events are subscribed once per ad object, so showing the same ad again does not fire
            // callbacks twice; a new ad gets the events passed on its first Show.
            if (lastAdShown == null || lastAdShown != null && !lastAdShown.Equals(ad)) {
                SubscribeEvents(ad, events);
                lastAdShown = ad;
            }

            try {
                ad.Show();
            } catch (Exception ex) {
                return notifyError(new ShowFailedException(ex));
            }

            return true;
        }

        virtual protected void SubscribeEvents(A ad, AdEvents events) {
            // ObserveOnMainThread delivers these callbacks on Unity's main thread whatever thread
            // the ad emits on.
            ad.OnClose.ObserveOnMainThread().Subscribe(_ => { events.OnClose(); });
            ad.OnLeavingApplication.ObserveOnMainThread().Subscribe(_ => { events.OnLeavingApplication(); });
        }

        private Maybe<P> GetProvider(Placement placement) {
            return providers.FirstOrDefault(x => x.SupportedMediators.Contains(placement.MediatorId)).ToMaybe();
        }

        private void HandleRequest(Placement placement, P provider) {
            ProviderRequestHandler(provider, placement)
            .DoOnSubscribe(() => { requesting = true; })
            .Subscribe(
                ad => {
                    // The old ad is disposed before it is replaced, and DisposeSafe swallows
                    // dispose errors so the new ad is still stored.
                    loadedAd.Do(DisposeSafe);
                    loadedAd = ad.ToMaybe();
                    loadedAdPlacement = placement;
                    requesting = false;
                },
                ex => {
                    errorEmmiter.OnNext(new RequestFailedException(ex));
                    requesting = false;
                }
            );
        }

        private bool SamePlacement(Placement placement) {
            return loadedAdPlacement == placement;
        }

        private bool IsRequesting() {
            return requesting;
        }

        private bool NotExpired() {
            return loadedAd.HasValue && !loadedAd.Value.IsExpired();
        }

        private void DisposeSafe(A ad) {
            try {
                ad.Dispose();
            } catch (Exception) {
                // we ignored because we are trying to get an ad request
            }
        }
    }
}
