/*
 * Tests the ads service against the Google Mobile Ads and ironSource providers together. The
 * placements are split across three mediators, and a new service is built for each test. The
 * interstitial and rewarded-video tests run once per provider through the same steps: request, let
 * frames pass, show, then let frames pass again. Each test observes results through the event
 * callbacks, the calls to Has and Show, and the errors the service reports.
 */
using System;
using System.Collections.Generic;
using Garvotor.Ads.Framework;
using Garvotor.Ads.Framework.Exceptions;
using Garvotor.Ads.GoogleMobileAds;
using Garvotor.Ads.IronSource;
using GoogleMobileAds.Api;
using UniRx;
using UnityEngine;
using Xunit;

namespace Garvotor.Tests.Ads
{
    public class AdProvidersTests
    {
        /// <summary>
        /// Six placements are split between the two providers. Banner options are given only on
        /// "banner", and "empty" is the placement whose load the last test expects to fail.
        /// </summary>
        private const string Json = @"{
            ""Mediators"": [
                { ""Id"": ""dfp"", ""AppIds"": { ""Android"": ""dfp-app"" } },
                { ""Id"": ""admob"", ""AppIds"": { ""Android"": ""admob-app"" } },
                { ""Id"": ""iron_source"", ""AppIds"": { ""Android"": ""is-app"" } } ],
            ""Placements"": [
                { ""Id"": ""gma.inter"", ""Format"": ""Interstitial"", ""AdUnitId"": ""gma-unit"", ""MediatorId"": ""admob"" },
                { ""Id"": ""is.inter"", ""Format"": ""Interstitial"", ""AdUnitId"": ""DefaultInterstitial"", ""MediatorId"": ""iron_source"" },
                { ""Id"": ""gma.video"", ""Format"": ""RewardedVideo"", ""AdUnitId"": ""gma-video"", ""MediatorId"": ""admob"" },
                { ""Id"": ""is.video"", ""Format"": ""RewardedVideo"", ""AdUnitId"": ""DefaultRewardedVideo"", ""MediatorId"": ""iron_source"" },
                { ""Id"": ""banner"", ""Format"": ""Banner"", ""AdUnitId"": ""gma-banner"", ""MediatorId"": ""dfp"", ""BannerSize"": ""SMART_BANNER"" },
                { ""Id"": ""empty"", ""Format"": ""Interstitial"", ""AdUnitId"": """", ""MediatorId"": ""admob"" } ] }";

        /// <summary>
        /// Collects every exception the service reports through ErrorEmmiter, in the order they
        /// arrive; tests that check errors index into it.
        /// </summary>
        private readonly List<Exception> errors = new List<Exception>();
        private readonly GoogleMobileAdsProvider googleMobileAds = new GoogleMobileAdsProvider();
        private readonly IronSourceAdsProvider ironSource = new IronSourceAdsProvider();
        private readonly AdsService ads;

        public AdProvidersTests()
        {
            // Resets the engine before the service is built, so no objects or frames are left over
            // from an earlier test.
            Engine.Reset();
            ads = new AdsService(ConfigParser.Parse(Json), googleMobileAds, ironSource);
            ads.ErrorEmmiter.Subscribe(errors.Add);
        }

        /// <summary>
        /// Each call passes 1/60 as the frame time; two calls are what the tests allow for a load
        /// or a close to complete.
        /// </summary>
        private static void Frames(int count)
        {
            for (var i = 0; i < count; i++)
            {
                Engine.Frame(1 / 60f);
            }
        }

        [Fact]
        public void EachProviderStartsOnceWithItsFirstMediatorsAppId()
        {
            Assert.True(googleMobileAds.Initialized && ironSource.Initialized);
            // dfp is listed before admob in the mediators, so the Google provider is expected to
            // start with "dfp-app" and not "admob-app".
            Assert.Equal("dfp-app", MobileAds.AppId);
            Assert.Equal("is-app", IronSource.Agent.AppKey);
        }

        [Theory]
        [InlineData("gma.inter")]
        [InlineData("is.inter")]
        public void InterstitialIsRequestedCheckedShownAndClosed(string placement)
        {
            var closed = 0;

            ads.Request(placement);
            // Loading completes over later frames, not inside Request, so nothing is available
            // yet.
            Assert.False(ads.Has(placement));
            Frames(2);
            Assert.True(ads.Has(placement));
            Assert.True(ads.Show(placement, new AdEvents { OnClose = () => closed++ }));
            Frames(2);

            Assert.Equal(1, closed);
            // A shown interstitial is used up: it must be requested again before Has is true.
            Assert.False(ads.Has(placement));
            Assert.Empty(errors);
        }

        [Theory]
        [InlineData("gma.video", "coins")]
        [InlineData("is.video", "Virtual Item")]
        public void RewardedVideoGrantsItsRewardBeforeClosing(string placement, string rewardType)
        {
            var log = new List<string>();

            ads.Request(placement);
            Frames(2);
            ads.Show(placement, new AdEvents { OnReward = r => log.Add(r.Type), OnClose = () => log.Add("closed") });
            Frames(2);

            // The reward type depends on the provider, "coins" from Google and "Virtual Item" from
            // ironSource, and the reward must come before the close.
            Assert.Equal(new[] { rewardType, "closed" }, log);
            Assert.Equal(1, ads.LastReward().Value.Amount);
        }

        [Fact]
        public void BannerIsShownAndHidden()
        {
            // With no banner shown yet there is nothing to hide, so HideBanner answers false.
            Assert.False(ads.HideBanner());
            ads.Request("banner");
            Frames(2);

            Assert.True(ads.Show("banner", new AdEvents()));
            Assert.True(ads.HideBanner());
            // Unlike an interstitial, hiding a banner keeps it loaded, so it can be shown again
            // without a new request.
            Assert.True(ads.Has("banner"));
        }

        [Fact]
        public void FailedLoadIsReportedAndLeavesNothingToShow()
        {
            ads.Request("empty");
            Frames(2);

            // The failed load yields exactly one error: a RequestFailedException that wraps the
            // provider's AdRequestResponseFailedException.
            Assert.IsType<AdRequestResponseFailedException>(Assert.IsType<RequestFailedException>(Assert.Single(errors)).InnerException);
            Assert.False(ads.Show("empty", new AdEvents()));
            // The refused Show adds a second error after the load failure.
            Assert.IsType<UnavailableAdException>(errors[1]);
        }
    }
}
