using System;
using Garvotor.Ads.Formats;
using GoogleMobileAds.Api;

namespace Garvotor.Ads.GoogleMobileAds
{
    /// <summary>
    /// Loads hand back ads as the shared IInterstitial, IRewardedVideo and IBanner formats, so
    /// callers see plugin types only in the banner's AdSize and AdPosition. Fail receives a message
    /// string rather than an error object.
    /// </summary>
    public interface IGoogleMobileAdsWrapper
    {
        /// <summary>
        /// Initialize the Google Mobile Ad Plugin for your app.
        /// </summary>
        /// <param name="appId">The Google AdMob AppId</param>
        void Initialize(string appId);

        /// <summary>
        /// Loads a Interstitial Ad
        /// </summary>
        /// <param name="adUnitId">The Google AdMob unit id</param>
        void LoadInterstitial(string adUnitId, Action<IInterstitial> Success, Action<string> Fail);

        /// <summary>
        /// Loads a Rewarded Video Ad.
        /// </summary>
        /// <param name="adUnitId">The Google AdMob unit id</param>
        void LoadRewardedVideo(string adUnitId, Action<IRewardedVideo> Success, Action<string> Fail);

        /// <summary>
        /// Loads a Banner Ad in the specified position
        /// </summary>
        /// <param name="adunitid">The Google AdMob unit id</param>
        void LoadBanner(string adunitid, AdSize size, AdPosition position, Action<IBanner> Success, Action<string> Fail);
    }
}
