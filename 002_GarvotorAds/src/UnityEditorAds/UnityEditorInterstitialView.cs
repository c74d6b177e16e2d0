/*
 * View type for the mock interstitial; adds nothing to UnityEditorAdView.
 */
using Garvotor.Ads.UnityEditorAds.Abstractions;

namespace Garvotor.Ads.UnityEditorAds {
    public class UnityEditorInterstitialView : UnityEditorAdView {
    }
}
