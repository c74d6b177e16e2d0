using System;
using Garvotor.Ads.Formats;
using UniRx;

namespace Garvotor.Ads.GoogleMobileAds
{
    /// <summary>
    /// Shared part of the Google Mobile Ads formats: Show runs the format's ShowHandler, and a
    /// disposed ad is expired.
    /// </summary>
    public abstract class GoogleMobileAdsAd : IAd
    {
        protected bool expired;

        public abstract IObservable<Unit> OnClose { get; }

        public abstract IObservable<Unit> OnLeavingApplication { get; }

        protected abstract void ShowHandler();

        public void Show()
        {
            ShowHandler();
        }

        public bool IsExpired()
        {
            return expired;
        }

        public virtual void Dispose()
        {
            expired = true;
        }
    }
}
