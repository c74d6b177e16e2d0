/*
 * Serves interstitial, rewarded video and banner requests through an IGoogleMobileAdsWrapper.
 * Initialize must be subscribed first; it calls the wrapper's Initialize and sets Initialized.
 * Each request then creates a Subject and passes it to a wrapper load call. The wrapper callbacks
 * either emit the ad and complete, or raise AdRequestResponseFailedException. Before
 * initialization a request yields NotInitializedException instead.
 */
using System;
using Garvotor.Ads.Providers;
using GoogleMobileAds.Api;
using UniRx;
using Garvotor.Ads.Framework;
using Garvotor.Ads.Formats;
using System.Collections.Generic;

namespace Garvotor.Ads.GoogleMobileAds
{
	public class GoogleMobileAdsProvider : IInterstitialProvider, IRewardedVideoProvider, IBannerProvider
	{
		public bool Initialized { get; private set; }
		public string ID { get; private set; }

		public const string DEFAULT_ID = "GoogleMobileAds";

		private IGoogleMobileAdsWrapper googleMobileAdsWrapper;

		public GoogleMobileAdsProvider(string providerId = DEFAULT_ID)
			: this(new GoogleMobileAdsWrapper(), providerId)
		{
		}

		public GoogleMobileAdsProvider(IGoogleMobileAdsWrapper googleMobileAdsWrapper, string providerId = DEFAULT_ID)
		{
			this.ID = providerId;
			this.googleMobileAdsWrapper = googleMobileAdsWrapper;
		}

		public IEnumerable<string> SupportedMediators {
			get {
				// Mediator keys this provider claims; a new list is built on each read.
				return new List<string> { "dfp", "admob" };
			}
		}

		public IObservable<IAdsProvider> Initialize(string appId)
		{
			// Once initialized, a later call returns the provider and only logs, without calling
			// the wrapper again.
			if (Initialized)
			{
				return Observable.Return((IAdsProvider)this)
						.Do(_ => UnityEngine.Debug.Log("google mobile ads already initialized"));
			}

			// Nothing runs until subscription, and Initialized becomes true only after the
			// wrapper's Initialize returns without throwing.
			return Observable.Return((IAdsProvider)this)
				.Do(_ => googleMobileAdsWrapper.Initialize(appId))
				.Do(_ => Initialized = true)
				.Do(_ => UnityEngine.Debug.Log("google mobile ads initialized"));

		}

		public IObservable<IBanner> RequestBanner(Placement placement)
		{
			return RequestIfInitialized((IObserver<IBanner> emmiter) => {
				// Placement size and position go through the Utils lookup tables, which throw
				// KeyNotFoundException for values they lack. That throw happens inside
				// RequestIfInitialized, at the moment the request method is called.
				googleMobileAdsWrapper.LoadBanner(placement.AdUnitId, Utils.MapPlacementBannerSize(placement), Utils.MapPlacementBannerPosition(placement),
				banner => { EmmitAdAndComplete(emmiter, banner); },
				error => { EmmitRequestError(emmiter, error); });
			});
		}

		public IObservable<IRewardedVideo> RequestRewardedVideo(Placement placement)
		{
			return RequestIfInitialized((IObserver<IRewardedVideo> emmiter) => {
				googleMobileAdsWrapper.LoadRewardedVideo(placement.AdUnitId, rewardedVideo => {
					EmmitAdAndComplete(emmiter, rewardedVideo);
				}, error => { EmmitRequestError(emmiter, error); });
			});
		}

		public IObservable<IInterstitial> RequestInterstitial(Placement placement)
		{
			return RequestIfInitialized((IObserver<IInterstitial> emmiter) => {
				googleMobileAdsWrapper.LoadInterstitial(placement.AdUnitId, interstitial => {
					EmmitAdAndComplete(emmiter, interstitial);
				}, error => { EmmitRequestError(emmiter, error); });
			});
		}

		private IObservable<T> RequestIfInitialized<T>(Action<IObserver<T>> request)
		{
			if (!Initialized)
			{
				return ThrowNotInitializedException<T>();
			}
			// A plain Subject is hot, so a caller receives the ad only if it subscribes before the
			// wrapper's callback fires.
			var result = new Subject<T>();
			request(result);
			return result;
		}

		private IObservable<T> ThrowNotInitializedException<T>()
		{
			return Observable.Throw<T>(new NotInitializedException(String.Format("cannot make request if {0} provider was not initialized!", ID)));
		}

		private void EmmitAdAndComplete<T>(IObserver<T> emmiter, T emmitedValue)
		{
			emmiter.OnNext(emmitedValue);
			emmiter.OnCompleted();
		}

		private void EmmitRequestError<T>(IObserver<T> emmiter, String errorMessage)
		{
			emmiter.OnError(new AdRequestResponseFailedException(errorMessage));
		}
	}
}
