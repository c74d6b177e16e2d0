/*
 * Calls the Google Mobile Ads SDK directly. It creates each ad object, builds a default AdRequest
 * and starts loading. It then turns the SDK's loaded or failed-to-load event into the Success
 * callback with a wrapper object, or the Fail callback with the error message. Banner and rewarded
 * video loads detach their own handlers after the first outcome.
 */
using Garvotor.Ads.Formats;
using GoogleMobileAds.Api;
using System;

namespace Garvotor.Ads.GoogleMobileAds
{
    public class GoogleMobileAdsWrapper : IGoogleMobileAdsWrapper
    {
        public GoogleMobileAdsWrapper()
        {
        }

        public void Initialize(string appId)
        {
            MobileAds.Initialize(appId);
        }

        public void LoadInterstitial(string adUnitId, Action<IInterstitial> Success, Action<string> Fail)
        {
            var interstitial = new InterstitialAd(adUnitId);
            var request = new AdRequest.Builder().Build();
            // Unlike the other loads, these handlers are not detached; each call uses a new
            // InterstitialAd.
            interstitial.OnAdLoaded += (_, __) => { Success(new GoogleMobileAdsAdsInterstitial(interstitial)); };
            interstitial.OnAdFailedToLoad += (_, err) => { Fail(err.Message); };
            interstitial.LoadAd(request);
        }


        public void LoadRewardedVideo(string adUnitId, Action<IRewardedVideo> Success, Action<string> Fail)
        {
            // RewardBasedVideoAd.Instance is one shared object, so every wrapper built here points
            // to the same ad.
            var rewardBasedVideoAd = RewardBasedVideoAd.Instance;
            var request = new AdRequest.Builder().Build();

            rewardBasedVideoAd.LoadAd(request, adUnitId);

            // Declared before assignment so Unsubscribe can capture both handlers and each handler
            // can remove itself and its counterpart.
            EventHandler<EventArgs> OnAdLoadedHandler = null;
            EventHandler<AdFailedToLoadEventArgs> OnAdLoadFailedHandler = null;

            Action Unsubscribe = () =>
            {
                rewardBasedVideoAd.OnAdLoaded -= OnAdLoadedHandler;
                rewardBasedVideoAd.OnAdFailedToLoad -= OnAdLoadFailedHandler;
            };

            OnAdLoadedHandler = (_, __) => {
                Success(new GoogleMobileAdsAdsRewardedVideo(rewardBasedVideoAd));
                // Success runs before unsubscribing, so both handlers are still attached while the
                // callback executes.
                Unsubscribe();
            };
            OnAdLoadFailedHandler = (_, err) => {
                Fail(err.Message);
                Unsubscribe();
            };

            rewardBasedVideoAd.OnAdLoaded += OnAdLoadedHandler;
            rewardBasedVideoAd.OnAdFailedToLoad += OnAdLoadFailedHandler;
        }

        public void LoadBanner(string adunitid, AdSize size, AdPosition position, Action<IBanner> Success, Action<string> Fail)
        {
            var banner = new BannerView(adunitid, size, position);
            var request = new AdRequest.Builder().Build();

            banner.LoadAd(request);

            EventHandler<EventArgs> OnAdLoadedHandler = null;
            EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoadHandler = null;

            Action Unsubscribe = () =>
            {
                banner.OnAdLoaded -= OnAdLoadedHandler;
                banner.OnAdFailedToLoad -= OnAdFailedToLoadHandler;
            };

            OnAdLoadedHandler = (_, __) => {
                // The banner wrapper hides the view in its constructor, so a loaded banner stays
                // off screen until its show hook runs.
                Success(new GoogleMobileAdsAdsBanner(banner));
                Unsubscribe();
            };
            OnAdFailedToLoadHandler = (_, err) => {
                Fail(err.Message);
                Unsubscribe();
            };

            banner.OnAdLoaded += OnAdLoadedHandler;
            banner.OnAdFailedToLoad += OnAdFailedToLoadHandler;
        }
    }
}
