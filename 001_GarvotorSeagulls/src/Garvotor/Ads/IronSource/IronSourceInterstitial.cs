/*
 * Represents a loaded IronSource interstitial by its placement name. Show asks the wrapper to
 * display the ad and, in the success callback, subscribes to the wrapper's click and close events.
 * A click is reported as leaving the application. A close emits on OnClose, completes it and
 * disposes, which detaches both handlers and marks the ad expired.
 */
using Garvotor.Ads.Formats;
using System;
using UniRx;

namespace Garvotor.Ads.IronSource
{
    public class IronSourceInterstitial : IInterstitial
    {

        private string placementName;
        private IIronSourceWrapper ironSourceWrapper;
        /// <summary>
        /// Set only by Dispose; it stops the handlers from being detached twice.
        /// </summary>
        private bool expired;


        ISubject<Unit> close = new Subject<Unit>();
        public IObservable<Unit> OnClose
        {
            get
            {
                return close;
            }
        }

        ISubject<Unit> onLeavingApplication = new Subject<Unit>();
        public IObservable<Unit> OnLeavingApplication
        {
            get
            {
                return onLeavingApplication;
            }
        }

        public IronSourceInterstitial(string placementName, IIronSourceWrapper ironSourceWrapper)
        {
            this.placementName = placementName;
            this.ironSourceWrapper = ironSourceWrapper;
        }

        public bool IsExpired()
        {
            return expired;
        }

        public void Show()
        {
            ironSourceWrapper.ShowInterstitial(placementName,
                () =>
                {
                    ironSourceWrapper.OnInterstitialAdClickedEvent += OnInterstitialAdClicked;
                    ironSourceWrapper.OnInterstitialAdClosedEvent += OnInterstitialAdClosed;
                },
                IronSourceAdsUtils.ThrowIronSourceException);
        }

        private void OnInterstitialAdClicked()
        {
            onLeavingApplication.OnNext(Unit.Default);
            onLeavingApplication.OnCompleted();
        }

        private void OnInterstitialAdClosed()
        {
            close.OnNext(Unit.Default);
            close.OnCompleted();
            // Because Dispose runs here, a closed ad reports IsExpired as true.
            Dispose();
        }

        public void Dispose()
        {
            // Second and later calls do nothing.
            if (expired)
            {
                return;
            }

            ironSourceWrapper.OnInterstitialAdClickedEvent -= OnInterstitialAdClicked;
            ironSourceWrapper.OnInterstitialAdClosedEvent -= OnInterstitialAdClosed;

            expired = true;
        }
    }
}
