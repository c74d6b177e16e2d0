/*
 * Checks that an event and a user id sent through a tagger built by EventTagger.With reach the
 * taggers it wraps. The Amplitude test reads the recorded Amplitude state and the captured console
 * output. The Fabric test reads the Crashlytics user id and the custom events recorded by Answers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Fabric.Answers;
using Fabric.Crashlytics;
using Garvotor.Analytics;
using Garvotor.Analytics.Data;
using Garvotor.Analytics.Taggers;
using Garvotor.Seagulls.Metagame.Core.Infrastructure.Metrics;
using Xunit;

namespace Garvotor.Tests.Maker
{
    public class AnalyticsTests
    {
        [Fact]
        public void AnEventGoesToAmplitudeAndTheLogWithTheUserId()
        {
            // Console output goes to a StringWriter so the log lines can be asserted. The finally
            // block puts the old writer back even if tagging throws, so later tests still print
            // normally.
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                var tagger = EventTagger.With(new AmplitudeTagger("key"), new LogTagger());
                tagger.SetUserId("player-1");
                tagger.TagEvent("gmp_run_end", new Properties(new Dictionary<string, object> { { "gmp_score", 42 } }));
                tagger.TagEvent("nav_start");
            }
            finally
            {
                Console.SetOut(console);
            }

            var amplitude = Amplitude.Instance;
            Assert.Equal("player-1", amplitude.UserId);
            // ^2 and ^1 count from the end, so only the two events tagged here are checked, even
            // if the shared event list already holds events from earlier tests.
            Assert.Equal("gmp_run_end", amplitude.Events[^2].Key);
            Assert.Equal(42, amplitude.Events[^2].Value["gmp_score"]);
            Assert.Equal("nav_start", amplitude.Events[^1].Key);
            // An event tagged without properties is recorded with an empty property set.
            Assert.Empty(amplitude.Events[^1].Value);
            Assert.Contains("User Id: player-1", output.ToString());
            Assert.Contains("gmp_run_end: gmp_score = 42", output.ToString());
        }

        [Fact]
        public void FabricKeepsTheLastUserIdWhenAnEmptyOneComes()
        {
            var tagger = EventTagger.With(new FabricTagger());
            tagger.SetUserId("player-2");
            // The empty id sent here must not replace "player-2", as the assertion below shows.
            tagger.SetUserId("");
            tagger.TagEvent("gmp_replay");

            Assert.Equal("player-2", Crashlytics.UserIdentifier);
            Assert.Equal("gmp_replay", Answers.CustomEvents[^1].Key);
        }
    }
}
