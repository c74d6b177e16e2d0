/*
 * Mock interstitial for the editor. It fills its view with the provider and ad-unit ids and wires
 * the close and click buttons to the base class's emitters. Unlike the banner it has no Hide and
 * does not override AlreadyShownHandler, and its DisposeHandler destroys the view's object.
 */
using Garvotor.Ads.Formats;
using Garvotor.Ads.UnityEditorAds.Abstractions;
using UniRx;
using UnityEngine;

namespace Garvotor.Ads.UnityEditorAds {
    /// <summary>
    /// Closing the mock interstitial disposes it, so it is shown once.
    /// </summary>
    public class UnityEditorInterstitial : UnityEditorAd<UnityEditorInterstitialView>, IInterstitial {

        public UnityEditorInterstitial(string providerId, string adUnitId) : base(providerId, adUnitId) {
        }

        protected override string ResourcePath {
            get { return "UnityEditorAds/Interstitial"; }
        }

        protected override void ConfigureAdView(UnityEditorInterstitialView view) {
            view.SetProviderId(providerId);
            view.SetAdUnitId(adUnitId);
            // Close subscribers run before Dispose is called, not after.
            view.AddCloseButtonHandler(() => {
                onCloseEmmiter.OnNext(Unit.Default);
                Dispose();
            });
            view.AddClickButtonHandler(() => onLeavingApplicationEmmiter.OnNext(Unit.Default));
            view.gameObject.SetActive(true);
        }

        protected override void DisposeHandler() {
            if (view != null) {
                Object.Destroy(view.gameObject);
            }
        }
    }
}
