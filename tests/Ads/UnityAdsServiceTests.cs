/*
 * Tests the game-facing ads service on top of the default game configuration. Ad impressions are
 * observed as "mon_ad_impression" events recorded by Amplitude, so the constructor clears that
 * event list first. The tests cover the rewarded-video stream events and the counter of lost runs
 * kept in the game session, which decides when an interstitial is shown.
 */
using System.Linq;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Infrastructure;
using Garvotor.Seagulls.Metagame.Core.Infrastructure;
using Garvotor.Seagulls.Metagame.Core.Infrastructure.Metrics;
using Garvotor.Seagulls.Metagame.Infrastructure;
using Garvotor.Tests.Infrastructure;
using UniRx;
using UnityEngine;
using Xunit;

namespace Garvotor.Tests.Ads
{
    public class UnityAdsServiceTests : PlayerPrefsFile
    {
        /// <summary>
        /// The same session object is given to the service, so the tests can read the LostCount the
        /// service updates.
        /// </summary>
        private readonly UnityGameSession session = new UnityGameSession();
        private readonly UnityAdsService service;

        public UnityAdsServiceTests()
        {
            Amplitude.Instance.Events.Clear();
            service = new UnityAdsService(session, ScriptableObject.CreateInstance<UnityGameConfiguration>(), new MetricsService("key", false));
        }

        private static void Frames(int count)
        {
            for (var i = 0; i < count; i++)
            {
                Engine.Frame(1 / 60f);
            }
        }

        private static string[] Impressions()
        {
            // Keeps only impression events and reads each one's "ad_type" field, in the order they
            // were logged.
            return Amplitude.Instance.Events.Where(e => e.Key == "mon_ad_impression").Select(e => (string)e.Value["ad_type"]).ToArray();
        }

        [Fact]
        public void SecondChanceVideoEndsWithItsRewardAndClose()
        {
            var ended = 0;
            var closed = 0;
            service.OnVideoRewardEnded.Subscribe(_ => ended++);
            service.OnVideoRewardClosed.Subscribe(_ => closed++);

            service.RequestVideoReward("is.videoReward");
            Frames(2);
            service.ShowVideoReward("is.videoReward");
            Frames(2);

            Assert.Equal(new[] { 1, 1 }, new[] { ended, closed });
            // The show logs exactly one impression, of type "video_reward".
            Assert.Equal(new[] { "video_reward" }, Impressions());
        }

        [Fact]
        public void InterstitialIsShownAfterTheConfiguredLostRuns()
        {
            var lost = EndOfLevelMessage.Create("chunk", 0, 0, 1f, 1f);
            // The interstitial is loaded before any loss; otherwise the third loss would find
            // nothing to show.
            service.RequestInterstitial();
            Frames(2);

            service.OnLevelLost(lost);
            service.OnLevelLost(lost);
            Assert.Equal(2, session.LostCount);
            Assert.Empty(Impressions());

            service.OnLevelLost(lost);
            // With the default configuration, the third loss shows the interstitial, and showing
            // it sets the session count back to 0.
            Assert.Equal(0, session.LostCount);
            Assert.Equal(new[] { "interstitial" }, Impressions());
        }

        [Fact]
        public void LostCountKeepsGrowingWhileNoInterstitialIsLoaded()
        {
            var lost = EndOfLevelMessage.Create("chunk", 0, 0, 1f, 1f);

            for (var i = 0; i < 4; i++)
            {
                service.OnLevelLost(lost);
            }

            // Without a loaded interstitial, no ad is shown, so the count is not reset and grows
            // past the point where one would be shown.
            Assert.Equal(4, session.LostCount);
            Assert.Empty(Impressions());
        }
    }
}
