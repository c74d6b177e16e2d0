using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Ads.Actions;
using Garvotor.Ads.Formats;
using Garvotor.Ads.Framework.Exceptions;
using Garvotor.Ads.Providers;
using Garvotor.Ads.UnityEditorAds;
using Functional.Maybe;
using UniRx;
using UnityEngine;

namespace Garvotor.Ads.Framework {

    public class AdsService {
        readonly Config config;
        readonly IAdsProvider[] providers;
        readonly BannerHandler banner;
        readonly InterstitialHandler interstitial;
        readonly RewardedVideoHandler rewardedVideo;

        public AdsService(Config config, params IAdsProvider[] providers) : this(true, config, providers) { }

        readonly ISubject<Exception> errorEmmiter = new Subject<Exception>();

        public AdsService(bool useEditorAds, Config config, params IAdsProvider[] providers) {
            this.config = config;
            this.providers = MapToMockProvidersOnGivenCircumstances(providers, useEditorAds).ToArray();

            banner = new BannerHandler(FilterProviders<IBannerProvider>(), errorEmmiter);
            interstitial = new InterstitialHandler(FilterProviders<IInterstitialProvider>(), errorEmmiter);
            rewardedVideo = new RewardedVideoHandler(FilterProviders<IRewardedVideoProvider>(), errorEmmiter);

            errorEmmiter.Subscribe(err => { Debug.LogWarning("Ads Service: " + err); });

            InitializeAdProviders();
        }

        public IObservable<Exception> ErrorEmmiter {
            get { return errorEmmiter; }
        }

        public void Request(string placementId) {
            GetPlacement(placementId).Match(
                placement => {
                    var map = new List<Action<Placement>> {
                        banner.Request,
                        interstitial.Request,
                        rewardedVideo.Request
                    };

                    map[(int)placement.Format](placement);
                },
                () => errorEmmiter.OnNext(MakeNoPlacementConfiguredException(placementId))
            );
        }

        public bool Has(string placementId) {
            return GetPlacement(placementId).SelectOrElse(
                placement => {
                    var map = new List<Func<Placement, bool>> {
                        banner.Has,
                        interstitial.Has,
                        rewardedVideo.Has
                    };

                    return map[(int)placement.Format](placement);
                },
                () => false
            );
        }

        public bool Show(string placementId, AdEvents events) {
            return GetPlacement(placementId).SelectOrElse(
                placement => {
                    var map = new List<Func<AdEvents, bool>> {
                        banner.Show,
                        interstitial.Show,
                        rewardedVideo.Show
                    };

                    return map[(int)placement.Format](events);
                },
                () => {
                    errorEmmiter.OnNext(MakeNoPlacementConfiguredException(placementId));
                    return false;
                }
            );
        }

        public bool HideBanner() {
            return banner.Hide();
        }

        public Maybe<RewardedVideoReward> LastReward() {
            return rewardedVideo.LastReward;
        }

        Maybe<Placement> GetPlacement(string placementId) {
            return config.Placements.FirstOrDefault(x => x.Id == placementId).ToMaybe();
        }

        void InitializeAdProviders() {
            Mediator[] mediators = config.Mediators.ToArray();

            var providerPairs = providers.SelectMany(provider => {
                string[] supported = provider.SupportedMediators.ToArray();
                Mediator[] supportedMediators = mediators.Where(x => supported.Contains(x.Id)).ToArray();
                if (!supportedMediators.Any())
                    errorEmmiter.OnNext(MakeInvalidMediatorConfigException(provider, supported, mediators));

                return supportedMediators.Select(x => new ProviderAppIdPair(provider, x.AppId));
            }).ToArray();

            if (!providerPairs.Any()) {
                errorEmmiter.OnNext(new NoInitializableProvidersException());
            } else {
                new InitializeAdProviders(providerPairs)
                    .Execute()
                    .Subscribe(provider => {
                        Debug.Log(string.Format("{0} initialized", provider.ID));
                    });
            }
        }

        A[] FilterProviders<A>() where A : IAdsProvider {
            return providers.OfType<A>().ToArray();
        }


        IEnumerable<IAdsProvider> MapToMockProvidersOnGivenCircumstances(IEnumerable<IAdsProvider> providers, bool useEditorAds) {
            bool isRunningInEditor = IsRunningInEditorMode();
            if (!isRunningInEditor || !useEditorAds)
                return providers;

            Debug.Log("Using mock Ads provider!");
            return providers.Select(provider => new UnityEditorAdsProvider(provider)).ToArray();
        }

        static AdsServiceConfigurationException MakeNoPlacementConfiguredException(string placementId) {
            return new AdsServiceConfigurationException(string.Format("config does not have {0} placement configured", placementId));
        }

        static bool IsRunningInEditorMode() {
#if UNITY_EDITOR
          return true;
#else
           return false;
#endif
        }

        static AdsServiceConfigurationException MakeInvalidMediatorConfigException(IAdsProvider provider, IEnumerable<string> supported, IEnumerable<Mediator> mediators) {
            return new AdsServiceConfigurationException(string.Format(
                "no supported mediator was configured for {0}. this provider supports {1}, while only {2} are configured",
                provider.ID, string.Join(", ", supported), string.Join(", ", mediators.Select(x => x.Id))));
        }
    }
}
