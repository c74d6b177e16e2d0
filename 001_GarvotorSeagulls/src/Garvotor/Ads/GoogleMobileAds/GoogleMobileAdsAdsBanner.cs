/*
 * Wraps a loaded BannerView as a banner ad. It forwards the view's leave-application and closed
 * events into UniRx subjects, and keeps the banner hidden until it is shown.
 */
using GoogleMobileAds.Api;
using Garvotor.Ads.Formats;
using UniRx;
using System;

namespace Garvotor.Ads.GoogleMobileAds
{
	public class GoogleMobileAdsAdsBanner : GoogleMobileAdsAd, IBanner
	{
		BannerView banner;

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

		public GoogleMobileAdsAdsBanner(BannerView banner) {
			this.banner = banner;

			banner.OnAdLeavingApplication += (_, __) => onLeavingApplication.OnNext(Unit.Default);
			banner.OnAdClosed += (_, __) => close.OnNext(Unit.Default);

			// Starting hidden keeps a just-loaded banner off screen until ShowHandler runs.
			banner.Hide();
		}

		protected override void ShowHandler() {
			banner.Show();
		}

		public void Hide() {
			banner.Hide();
		}

        public override void Dispose()
        {
			base.Dispose();
            // Destroys the native view after the base cleanup has run.
            banner.Destroy();
        }
    }
}
