/*
 * Wraps a loaded InterstitialAd. Showing it hooks the leave-application and closed events into
 * subjects that emit once and then complete, and marks the ad expired.
 */
using GoogleMobileAds.Api;
using Garvotor.Ads.Formats;
using UniRx;
using System;

namespace Garvotor.Ads.GoogleMobileAds
{
	public class GoogleMobileAdsAdsInterstitial : GoogleMobileAdsAd, IInterstitial
	{
		readonly InterstitialAd interstitial;

		ISubject<Unit> close = new Subject<Unit>();
		public override IObservable<Unit> OnClose {
			get {
				return close;
			}
		}

		ISubject<Unit> onLeavingApplication = new Subject<Unit>();
		public override IObservable<Unit> OnLeavingApplication {
			get {
				return onLeavingApplication;
			}
		}

		public GoogleMobileAdsAdsInterstitial(InterstitialAd interstitial) {
			this.interstitial = interstitial;
		}

		protected override void ShowHandler() {
			interstitial.OnAdLeavingApplication += (_, __) => {
				onLeavingApplication.OnNext(Unit.Default);
				onLeavingApplication.OnCompleted();
			};
			// On close the subject emits and completes, and the native ad is destroyed inside the
			// same handler.
			interstitial.OnAdClosed += (_, __) => {
				close.OnNext(Unit.Default);
				close.OnCompleted();
                interstitial.Destroy();
            };

            interstitial.Show();
			// Set as soon as Show has been called, not when the ad is closed.
			expired = true;
		}

        public override void Dispose()
        {
			base.Dispose();
            interstitial.Destroy();
        }
    }
}
