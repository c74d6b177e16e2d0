/*
 * Wraps an AdsService built from the parsed AdsConfig with a Google Mobile Ads provider and an
 * IronSource provider. Rewarded videos are requested and shown by the caller's placement id, and
 * their reward and close are pushed to two subjects. The interstitial always uses one fixed id.
 * Only a show that AdsService reports as made is counted as an impression in metrics.
 */
using System;
using Garvotor.Ads.Framework;
using Garvotor.Ads.GoogleMobileAds;
using Garvotor.Ads.IronSource;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.Services;
using Garvotor.Seagulls.Metagame.Core.Domain.Services;
using Garvotor.Seagulls.Metagame.Core.Infrastructure.Metrics;
using UniRx;
using UnityEngine;

namespace Garvotor.Seagulls.Metagame.Infrastructure
{
    /// <summary>
    /// The game's ads: the second-chance rewarded video, and an interstitial after a configured
    /// number of lost runs. The placements come from the AdsConfig text resource.
    /// </summary>
    public class UnityAdsService
    {
        private const string ConfigResource = "AdsConfig";
        private const string InterstitialId = "admob.interstitial";
        private const string InterstitialAdType = "interstitial";
        private const string VideoRewardAdType = "video_reward";
        private readonly AdsService adsService;
        private readonly GameSession session;
        private readonly GameConfiguration configuration;
        private readonly MetricsService metrics;
        /// <summary>
        /// The subjects live as long as this service and are never completed here, so subscribers
        /// receive the reward and close of every later video.
        /// </summary>
        private readonly ISubject<Unit> onVideoRewardEnded = new Subject<Unit>();
        private readonly ISubject<Unit> onVideoRewardClosed = new Subject<Unit>();

        public UnityAdsService(GameSession session, GameConfiguration configuration, MetricsService metrics)
        {
            this.session = session;
            this.configuration = configuration;
            this.metrics = metrics;
            // The AdsConfig text asset must exist when the service is made, since its text is read
            // straight from the loaded asset.
            var config = ConfigParser.Parse(Resources.Load<TextAsset>(ConfigResource).text);
            adsService = new AdsService(config, new GoogleMobileAdsProvider(), new IronSourceAdsProvider());
        }

        public IObservable<Unit> OnVideoRewardEnded
        {
            get { return onVideoRewardEnded; }
        }

        public IObservable<Unit> OnVideoRewardClosed
        {
            get { return onVideoRewardClosed; }
        }

        /// <summary>
        /// The request's outcome isn't reported back here; ShowVideoReward only finds out through
        /// Show's result.
        /// </summary>
        public void RequestVideoReward(string placementId)
        {
            adsService.Request(placementId);
        }

        public void ShowVideoReward(string placementId)
        {
            // New events are made for each show, all feeding the shared subjects. The reward's
            // argument is dropped and only its arrival is passed on.
            var events = new AdEvents
            {
                OnReward = _ => onVideoRewardEnded.OnNext(Unit.Default),
                OnClose = () => onVideoRewardClosed.OnNext(Unit.Default)
            };
            // Only a true return from Show counts an impression.
            if (adsService.Show(placementId, events))
            {
                metrics.AdImpression(VideoRewardAdType);
            }
        }

        public void RequestInterstitial()
        {
            adsService.Request(InterstitialId);
        }

        /// <summary>
        /// Counts the lost run; once enough runs are lost, shows the interstitial and starts
        /// counting again. Without a loaded interstitial the count waits for the next lost run.
        /// </summary>
        public void OnLevelLost(EndOfLevelMessage endOfLevel)
        {
            session.AddLostCount();
            // For example, with the setting at 3, the first two lost runs store 1 and 2 and
            // return; the third stores 3 and tries the show.
            if (session.LostCount < configuration.GetLostCountBeforeInterstitial)
            {
                return;
            }

            // The AdEvents are empty, so nothing listens to the interstitial's outcome.
            if (adsService.Show(InterstitialId, new AdEvents()))
            {
                metrics.AdImpression(InterstitialAdType);
                // The count is reset only here; a failed show leaves it at or above the setting.
                session.ResetLostCount();
            }
        }
    }
}
