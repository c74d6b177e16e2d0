using System;
using Garvotor.Ads.Formats;

namespace Garvotor.Ads.IronSource
{
    /// <summary>
    /// Showing is a separate call from loading and is keyed by placement name. Failures in both
    /// steps arrive as IronSourceError.
    /// </summary>
    public interface IIronSourceWrapper
    {
        /// <summary>
        /// Invoked when the user clicks the interstitial ad.
        /// This will trigger more than once if the user clicks multiple times.
        /// </summary>
        event Action OnInterstitialAdClickedEvent;

        /// <summary>
        /// Invoked when the interstitial ad closed and the user goes back to the application screen.
        /// </summary>
        event Action OnInterstitialAdClosedEvent;

        event Action<IronSourcePlacement> OnRewardedVideoAdClickedEvent;

        /// <summary>
        /// Being rewarded and closing are separate events. Only the clicked and rewarded events
        /// carry the placement.
        /// </summary>
        event Action<IronSourcePlacement> OnRewardedVideoAdRewardedEvent;

        event Action OnRewardedVideoAdClosedEvent;

        void Init(string appkey);

        void LoadInterstitial(string placementName, Action<IInterstitial> Success, Action<IronSourceError> Fail);
        void ShowInterstitial(string placementName, Action Success, Action<IronSourceError> Fail);


        void LoadRewardedVideo(string adunitid, Action<IRewardedVideo> Success, Action<IronSourceError> Fail);
        void ShowRewardedVideo(string placementName, Action Success, Action<IronSourceError> Fail);
    }
}
