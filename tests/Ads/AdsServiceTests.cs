/*
 * Tests the ads service by itself: how it parses the JSON config, how it reports bad placements
 * and providers, and how the editor provider works. The editor provider wraps SdkProvider, an SDK
 * provider whose Initialize throws, so these tests run without starting any ad SDK. Editor ads are
 * loaded as soon as Request returns. Showing one puts a view in the scene, and the tests close it
 * by invoking that view's close button directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Garvotor.Ads.Framework;
using Garvotor.Ads.Providers;
using Garvotor.Ads.UnityEditorAds;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Garvotor.Tests.Ads
{
    public class AdsServiceTests
    {
        /// <summary>
        /// One mediator with app ids for two platforms, and three placements, where only the banner
        /// sets a position.
        /// </summary>
        private const string Json = @"{
            ""Mediators"": [ { ""Id"": ""admob"", ""AppIds"": { ""Android"": ""app-1"", ""iOS"": ""app-2"" } } ],
            ""Placements"": [
                { ""Id"": ""inter"", ""Format"": ""Interstitial"", ""AdUnitId"": ""unit-1"", ""MediatorId"": ""admob"" },
                { ""Id"": ""video"", ""Format"": ""RewardedVideo"", ""AdUnitId"": ""unit-3"", ""MediatorId"": ""admob"" },
                { ""Id"": ""top"", ""Format"": ""Banner"", ""AdUnitId"": ""unit-2"", ""MediatorId"": ""admob"", ""BannerPosition"": ""TOP"" }
            ] }";

        public AdsServiceTests()
        {
            Engine.Reset();
        }

        [Fact]
        public void ParseReadsMediatorsAndPlacementsWithBannerDefaults()
        {
            // The mediator's AppId comes out as the Android entry "app-1". The interstitial, which
            // has no banner fields, still gets the defaults BOTTOM and BANNER.
            var config = ConfigParser.Parse(Json);

            Assert.Equal("app-1", config.Mediators.Single().AppId);
            var inter = config.Placements.First();
            Assert.Equal(new object[] { Format.Interstitial, "unit-1", "admob", BannerPosition.BOTTOM, BannerSize.BANNER },
                new object[] { inter.Format, inter.AdUnitId, inter.MediatorId, inter.BannerPosition, inter.BannerSize });
            Assert.Equal(BannerPosition.TOP, config.Placements.Last().BannerPosition);
        }

        [Fact]
        public void RequestAndShowOfAnUnconfiguredPlacementAreReported()
        {
            var ads = new AdsService(ConfigParser.Parse(Json), new UnityEditorAdsProvider(new SdkProvider()));
            var errors = new List<Exception>();
            ads.ErrorEmmiter.Subscribe(errors.Add);

            ads.Request("missing");
            var shown = ads.Show("missing", new AdEvents());

            Assert.False(shown);
            // Request and Show each report one configuration error that names the placement, so
            // two in all; Show also returns false instead of throwing.
            Assert.Equal(2, errors.OfType<AdsServiceConfigurationException>().Count(e => e.Message.Contains("missing")));
        }

        [Fact]
        public void ProviderWithoutConfiguredMediatorIsReportedAndNotInitialized()
        {
            // The only mediator is iron_source, while the wrapped SDK provider supports only
            // admob, so no provider has a mediator it can start with.
            var config = ConfigParser.Parse(@"{ ""Mediators"": [ { ""Id"": ""iron_source"", ""AppIds"": { ""Android"": ""k"" } } ], ""Placements"": [] }");
            var provider = new UnityEditorAdsProvider(new SdkProvider());
            var log = new StringWriter();
            var console = Console.Out;
            // The service reports this case by writing to the console, not through ErrorEmmiter,
            // so the test captures Console.Out while the constructor runs.
            Console.SetOut(log);
            try
            {
                new AdsService(config, provider);
            }
            finally
            {
                // Restored in finally so that a failed construction cannot leave later tests
                // writing into this StringWriter.
                Console.SetOut(console);
            }

            Assert.Contains("no supported mediator was configured for sdk", log.ToString());
            // The NoInitializableProvidersException appears only in the log; the constructor
            // itself returns normally.
            Assert.Contains("NoInitializableProvidersException", log.ToString());
            Assert.False(provider.Initialized);
        }

        [Fact]
        public void EditorInterstitialIsShownClosedByItsButtonAndDestroyed()
        {
            var ads = new AdsService(ConfigParser.Parse(Json), new UnityEditorAdsProvider(new SdkProvider()));
            var closed = 0;

            ads.Request("inter");
            // No frames are needed: the editor provider answers Has right after Request.
            Assert.True(ads.Has("inter"));
            Assert.True(ads.Show("inter", new AdEvents { OnClose = () => closed++ }));
            var view = UnityEngine.Object.FindObjectsOfType<UnityEditorInterstitialView>().Single();
            // The view shows the placement's ad unit id ("unit-1" for "inter") in its child Text
            // named "adUnitId".
            Assert.Equal("Ad Unit ID: unit-1", view.GetComponentsInChildren<Text>().Single(t => t.name == "adUnitId").text);
            view.GetComponentsInChildren<Button>().Single(b => b.name == "close").onClick.Invoke();
            // One frame passes after the click so the view is destroyed before the test checks the
            // scene for leftover views.
            Engine.Frame(1 / 60f);

            Assert.Equal(1, closed);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<UnityEditorInterstitialView>());
            Assert.False(ads.Has("inter"));
        }

        [Fact]
        public void EditorRewardedVideoGrantsItsRewardWhenClosed()
        {
            var ads = new AdsService(ConfigParser.Parse(Json), new UnityEditorAdsProvider(new SdkProvider()));
            var rewards = 0;

            ads.Request("video");
            ads.Show("video", new AdEvents { OnReward = _ => rewards++ });
            // Showing a rewarded video grants nothing yet: the reward comes only when the view is
            // closed.
            Assert.False(ads.LastReward().HasValue);
            var view = UnityEngine.Object.FindObjectsOfType<UnityEditorRewardedVideoView>().Single();
            view.GetComponentsInChildren<Button>().Single(b => b.name == "close").onClick.Invoke();

            Assert.Equal(1, rewards);
            // Rewards from the editor provider have type "editor". This is checked without letting
            // a frame pass.
            Assert.Equal("editor", ads.LastReward().Value.Type);
        }

        /// <summary>The SDK provider the editor provider stands in for; its SDK must not be started.</summary>
        private class SdkProvider : IAdsProvider
        {
            public bool Initialized => false;
            public string ID => "sdk";
            public IEnumerable<string> SupportedMediators => new[] { "admob" };
            /// <summary>
            /// Any call to start this SDK throws, so a test fails if the service tries to start the
            /// SDK behind the editor provider.
            /// </summary>
            public IObservable<IAdsProvider> Initialize(string appId) => throw new InvalidOperationException("SDK started");
        }
    }
}
