/*
 * Mock banner for the editor, built on the shared editor ad base class with a banner view. It
 * fills the view with the provider and ad-unit ids and wires the close and click buttons to the
 * base class's close and leaving-application emitters. Until disposal it only toggles the view's
 * active state; DisposeHandler is the one place the view object is destroyed.
 */
using Garvotor.Ads.Formats;
using Garvotor.Ads.UnityEditorAds.Abstractions;
using UniRx;
using UnityEngine;

namespace Garvotor.Ads.UnityEditorAds {
    /// <summary>
    /// Closing or hiding the mock banner deactivates its view; a later Show activates it again.
    /// </summary>
    public class UnityEditorBanner : UnityEditorAd<UnityEditorBannerView>, IBanner {

        public UnityEditorBanner(string providerId, string adUnitId) : base(providerId, adUnitId) {
        }

        protected override string ResourcePath {
            get { return "UnityEditorAds/Banner"; }
        }

        protected override void ConfigureAdView(UnityEditorBannerView view) {
            view.SetProviderId(providerId);
            view.SetAdUnitId(adUnitId);
            // Hides before emitting close, so close subscribers find the banner already hidden.
            view.AddCloseButtonHandler(() => {
                Hide();
                onCloseEmmiter.OnNext(Unit.Default);
            });
            view.AddClickButtonHandler(() => onLeavingApplicationEmmiter.OnNext(Unit.Default));
            view.gameObject.SetActive(true);
        }

        protected override void AlreadyShownHandler() {
            view.gameObject.SetActive(true);
        }

        public void Hide() {
            if (view != null) {
                view.gameObject.SetActive(false);
            }
        }

        protected override void DisposeHandler() {
            if (view != null) {
                Object.Destroy(view.gameObject);
            }
        }
    }
}
