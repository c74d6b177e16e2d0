/*
 * Serves interstitial and rewarded video requests through an IIronSourceWrapper, with no banner
 * support. Initialize returns an observable that calls the wrapper's Init on subscription and sets
 * Initialized; later calls only log. Each request creates a Subject and hands the wrapper two
 * callbacks. The success callback emits the ad and completes. The error callback raises
 * AdRequestFailedException with the error's text.
 */
using Garvotor.Ads.Formats;
using Garvotor.Ads.Framework;
using Garvotor.Ads.Providers;
using System;
using UniRx;
using System.Collections.Generic;

namespace Garvotor.Ads.IronSource
{
    public class IronSourceAdsProvider : IInterstitialProvider, IRewardedVideoProvider
    {
        public bool Initialized { get; private set; }
        public string ID { get; private set; }

        public const string DEFAULT_ID = "IronSource";

        private IIronSourceWrapper ironSourceWrapper;

        public IronSourceAdsProvider(string providerId = DEFAULT_ID)
            : this(new IronSourceWrapper(), providerId)
        {
        }

        public IronSourceAdsProvider(IIronSourceWrapper ironSourceWrapper, string providerId = DEFAULT_ID)
        {
            this.ironSourceWrapper = ironSourceWrapper;
            this.ID = providerId;
        }

        public IEnumerable<string> SupportedMediators {
            get {
                // Mediator key claimed by this provider; the list is rebuilt on every read.
                return new List<string> { "iron_source" };
            }
        }

        public IObservable<IAdsProvider> Initialize(string appId)
        {
            if (Initialized)
            {
                return Observable.Return<IAdsProvider>(this)
                    .Do(_ => UnityEngine.Debug.Log("iron source plugin already initilized"));
            }

            // A cold chain: the SDK is not initialized until someone subscribes, and Initialized
            // becomes true only if Init returns normally.
            return Observable.Return<IAdsProvider>(this)
                .Do(_ => ironSourceWrapper.Init(appId))
                .Do(_ => Initialized = true)
                .Do(_ => UnityEngine.Debug.Log("iron source plugin initilized"));
        }

        public IObservable<IInterstitial> RequestInterstitial(Placement placement)
        {
            return RequestIfInitialized((IObserver<IInterstitial> emmiter) =>
            {
                ironSourceWrapper.LoadInterstitial(placement.AdUnitId,
                    EmmitAndComplete(emmiter),
                    EmmitError<IInterstitial>(emmiter));
            });
        }

        public IObservable<IRewardedVideo> RequestRewardedVideo(Placement placement)
        {
            return RequestIfInitialized((IObserver<IRewardedVideo> emmiter) =>
            {
                ironSourceWrapper.LoadRewardedVideo(placement.AdUnitId,
                    EmmitAndComplete(emmiter),
                    EmmitError<IRewardedVideo>(emmiter));
            });
        }

        private IObservable<T> RequestIfInitialized<T>(Action<IObserver<T>> request)
        {
            if (!Initialized)
            {
                // Throws this namespace's NotInitilizedException, a different type from the
                // NotInitializedException the Google provider throws. Code that catches one will
                // not catch the other.
                return Observable.Throw<T>(new NotInitilizedException("iron source plugin was never initialized"));
            }
            var result = new Subject<T>();
            request(result);
            return result;
        }

        /// <summary>
        /// Returns a callback instead of calling the observer directly, so the wrapper decides when
        /// the ad arrives; each call of the callback emits and then completes.
        /// </summary>
        private Action<T> EmmitAndComplete<T>(IObserver<T> emmiter)
        {
            return ad =>
            {
                emmiter.OnNext(ad);
                emmiter.OnCompleted();
            };
        }

        /// <summary>
        /// T only fixes the observer type; the error's ToString becomes the exception message.
        /// </summary>
        private Action<IronSourceError> EmmitError<T>(IObserver<T> emmiter)
        {
            return (IronSourceError err) =>
            {
                emmiter.OnError(new AdRequestFailedException(err.ToString()));
            };
        }


    }
}
