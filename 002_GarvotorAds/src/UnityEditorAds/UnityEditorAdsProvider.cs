using System;
using System.Collections.Generic;
using Garvotor.Ads.Formats;
using Garvotor.Ads.Framework;
using Garvotor.Ads.Providers;
using UniRx;

namespace Garvotor.Ads.UnityEditorAds {
    /// <summary>
    /// Stands in for a real provider inside the editor: it keeps the inner provider's id and
    /// mediators, never starts its SDK, and answers every request with a mock ad.
    /// </summary>
    public class UnityEditorAdsProvider : IBannerProvider, IInterstitialProvider, IRewardedVideoProvider {
        readonly IAdsProvider inner;

        public UnityEditorAdsProvider(IAdsProvider inner) {
            this.inner = inner;
        }

        public bool Initialized { get; private set; }

        public string ID {
            get { return inner.ID; }
        }

        public IEnumerable<string> SupportedMediators {
            get { return inner.SupportedMediators; }
        }

        public IObservable<IAdsProvider> Initialize(string appId) {
            return Observable.Return<IAdsProvider>(this).Do(_ => Initialized = true);
        }

        public IObservable<IBanner> RequestBanner(Placement placement) {
            return Observable.Return<IBanner>(new UnityEditorBanner(ID, placement.AdUnitId));
        }

        public IObservable<IInterstitial> RequestInterstitial(Placement placement) {
            return Observable.Return<IInterstitial>(new UnityEditorInterstitial(ID, placement.AdUnitId));
        }

        public IObservable<IRewardedVideo> RequestRewardedVideo(Placement placement) {
            return Observable.Return<IRewardedVideo>(new UnityEditorRewardedVideo(ID, placement.AdUnitId));
        }
    }
}
