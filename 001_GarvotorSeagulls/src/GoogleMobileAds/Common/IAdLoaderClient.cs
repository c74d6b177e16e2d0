using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Represents a native ad loader.
    #region interface

    public interface IAdLoaderClient
    {
        // Raised when an ad fails to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when a custom native template ad is loaded.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
        // Call this to load an ad.
        void LoadAd(AdRequest request);
    }
    #endregion
}
