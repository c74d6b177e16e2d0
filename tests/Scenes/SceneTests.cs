/*
 * Drives the example host end to end with text commands (click, key, swipe, wait, show) and
 * asserts on the text that show prints, pulling values out with regular expressions. xUnit makes a
 * new instance for each test, so the constructor starts the host at the home screen and Dispose
 * tears it down. Tests put saved state (currency, unlocks, the tutorial flag) into the session
 * before clicking Play or Shop, so the scene finds that state when it loads. Timings such as a
 * wait of 4 or 4.5 s follow the chunk geometry in the class summary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Garvotor.Example;
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;
using Garvotor.Seagulls.Game.Core.Infrastructure;
using Garvotor.Seagulls.Game.Delivery;
using Garvotor.Seagulls.Game.Delivery.Entities;
using Garvotor.Seagulls.Metagame.Core.Infrastructure;
using Garvotor.Tests.Infrastructure;
using UnityEngine;
using Xunit;

namespace Garvotor.Tests.Scenes
{
    /// <summary>
    /// End to end through the host example: its scene builders, frame loop and commands, from the home screen.
    /// Geometry of the example's chunks: the first run's tutorial chunk bumps a runner that stays in the middle
    /// lane 2 s in; later runs meet coins, then an obstacle in the middle lane about 3 s in.
    /// </summary>
    public class SceneTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this exists before Host.Start. It
        /// is disposed last in Dispose.
        /// </summary>
        private readonly PlayerPrefsFile prefs = new PlayerPrefsFile();
        /// <summary>
        /// Captures isEditor before any test can change it; Dispose restores it.
        /// </summary>
        private readonly bool wasEditor = Application.isEditor;
        /// <summary>
        /// Used to seed saved game state (currency, purchases, tutorial flag) and to read results
        /// such as the high score.
        /// </summary>
        private readonly UnityGameSession session = new UnityGameSession();

        public SceneTests()
        {
            Host.Start(false);
        }

        public void Dispose()
        {
            // The host quits first, and only then are the editor flag and prefs restored, in that
            // order.
            Host.Quit();
            Application.isEditor = wasEditor;
            prefs.Dispose();
        }

        /// <summary>
        /// All commands write into one StringWriter, so the returned text joins their output.
        /// Callers usually end with show and assert on the whole string.
        /// </summary>
        private static string Run(params string[] commands)
        {
            var output = new StringWriter();
            foreach (var command in commands) Host.Execute(command, output);
            return output.ToString();
        }

        private static string Show() => Run("show");

        /// <summary>Waits in half seconds until show prints the text, for at most the given time.</summary>
        private static string Until(string text, float seconds)
        {
            var shown = Show();
            // Each pass waits 0.5 s and shows again until the text appears or the time is used up.
            // With seconds 1, passes run at waited 0 and 0.5, so there is at most 1 s of waiting
            // before the assert fails.
            for (var waited = 0f; !shown.Contains(text) && waited < seconds; waited += 0.5f) shown = Run("wait 0.5", "show");
            Assert.Contains(text, shown);
            return shown;
        }

        /// <summary>
        /// Takes the quoted value after the name; for example, Score "120" gives "120". A failed
        /// match yields an empty string.
        /// </summary>
        private static string Text(string shown, string name) => Regex.Match(shown, name + " \"([^\"]*)\"").Groups[1].Value;

        /// <summary>
        /// Invariant culture parses "-12.5" with a dot in any locale. If the line is missing,
        /// float.Parse gets an empty string and throws.
        /// </summary>
        private static float LevelZ(string shown) => float.Parse(Regex.Match(shown, @"level z (-?[\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);

        private void PlayAfterTutorial()
        {
            // Marks the tutorial as played, so the run gets the later-run chunks (coins, then a
            // mid-lane obstacle about 3 s in).
            session.PlayedFtuxWilly();
            Run("click PlayButton");
        }

        [Fact]
        public void HomeThenPlayRunsUntilABumpAndARefusedSecondChanceGivesTheSummary()
        {
            var console = Console.Out;
            var metrics = new StringWriter();
            Console.SetOut(metrics);
            try
            {
                // The host restarts after the console is redirected, so metric lines printed while
                // it starts (such as nav_start) land in the captured writer.
                Host.Quit();
                Host.Start(false);
                Assert.Contains("buttons: PlayButton, ShopButton", Show());

                var running = Run("click PlayButton", "wait 1", "show");
                Assert.Contains("scene Game", running);
                Assert.True(LevelZ(running) < -5f);
                Assert.True(int.Parse(Text(running, "Score")) > 0);

                // No input is given, so the first-run tutorial chunk bumps the runner 2 s in. By 5
                // s the second-chance popup is up.
                Assert.Contains("GameFinishedView/SecondChancePopup", Run("wait 4", "show"));
                var summary = Run("click RejectButton", "wait 2.5", "show");
                Assert.Contains("GameFinishedView/GameOverPopup", summary);
                Assert.DoesNotContain("SecondChancePopup", summary);
                // Only one run was played, so the run's score equals the per-run score.
                Assert.Equal(Text(summary, "Score"), Text(summary, "ScorePerRun"));
                Assert.Equal(session.HighScore.ToString(), Text(summary, "HighScore"));
                Assert.True(session.HighScore > 0);

                var restarted = Run("click ResetButton", "wait 1", "show");
                Assert.DoesNotContain("GameOverPopup", restarted);
                // The new run has gone only 1 s, so its score is below the finished run's score.
                Assert.True(int.Parse(Text(restarted, "Score")) < int.Parse(Text(summary, "Score")));
                Host.Quit();
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("Metrics:  nav_start", metrics.ToString());
            Assert.Contains("Metrics:  gmp_run_start", metrics.ToString());
            Assert.Contains("Metrics:  gmp_run_end", metrics.ToString());
            Assert.Contains("Metrics:  gmp_replay", metrics.ToString());
            Assert.Contains("Metrics:  nav_end", metrics.ToString());
        }

        [Fact]
        public void WithTheDevTogglesThePanelShowsAndTheMagnetKeyPullsCoinsFromTheNextLane()
        {
            // The toggles are turned off in finally because toggle state outlives this test
            // instance.
            FeatureToggles.TurnOn(Features.DebugMode);
            FeatureToggles.TurnOn(Features.EditorMode);
            try
            {
                PlayAfterTutorial();
                var shown = Run("key S", "wait 2.8", "show");
                Assert.Contains("DevTools", shown);
                Assert.Contains("TimerImage[CoinMagnet]", shown);
                // In the runner's lane, 3 s gives exactly 4 coins (see the coin test). More than 4
                // shows the magnet also pulled coins from the next lane.
                Assert.True(int.Parse(Text(shown, "Currency")) > 4);
            }
            finally
            {
                FeatureToggles.TurnOff(Features.DebugMode);
                FeatureToggles.TurnOff(Features.EditorMode);
            }
        }

        [Fact]
        public void HomeThenShopBuysBonzoAndAPowerUpWithSavedCoins()
        {
            // 600 coins: Bonzo takes 500 (600 to 100) and the boots take 100 (100 to 0), as the
            // assertions below expect.
            session.SetCurrency(600);
            var shop = Run("click ShopButton", "show");
            Assert.Contains("scene Shop", shop);
            Assert.Equal("600", Text(shop, "Currency"));

            var bought = Run("click BonzoPurchase", "click ConfirmPurchaseButton", "show");
            Assert.Equal("100", Text(bought, "Currency"));
            Assert.Contains("CharacterPanel/BonzoEnabledPanel", bought);
            Assert.Equal(1, session.BonzoUnlocked);

            bought = Run("click PowerUpShop", "click BootsPurchase", "click ConfirmPurchaseButton", "show");
            Assert.Equal("0", Text(bought, "Currency"));
            Assert.Equal("3/3", Text(bought, "BootsUsages"));

            // With 0 coins left, tapping another purchase does not open the confirm panel.
            Assert.DoesNotContain("ConfirmPurchasePanel", Run("click DoubleCoinsPurchase", "show"));
            Assert.Contains("scene StartGame", Run("click HomeButton", "show"));
        }

        [Fact]
        public void TheTutorialArrowsShowOnTheFirstRunOnly()
        {
            Assert.Contains("WillyTutorialView/ArrowRight", Run("click PlayButton", "wait 1.2", "show"));
            // Pausing and leaving to level select ends the tutorial run, so the next Play starts a
            // normal run.
            Run("click PauseButton", "click LevelSelectButton");
            PlayAfterTutorial();
            Assert.DoesNotContain("Arrow", Run("wait 1.2", "show"));
        }

        [Fact]
        public void ACoinInTheRunnersLaneIsPickedUp()
        {
            PlayAfterTutorial();
            var shown = Run("wait 3", "show");
            Assert.Equal("4", Text(shown, "Currency"));
            Assert.Contains("CoinPickupClip", shown);
        }

        [Fact]
        public void TheRunnerChangesLanesUpToTheEdgeJumpsAndRolls()
        {
            PlayAfterTutorial();
            // From the middle lane one RightArrow reaches x 2.5. The second press leaves x at 2.5
            // because it is already the edge lane. y 1.00 is the running height.
            Assert.Contains("player x 2.50 y 1.00", Run("key RightArrow", "wait 0.3", "show"));
            Assert.Contains("player x 2.50 y 1.00", Run("key RightArrow", "wait 0.3", "show"));
            Assert.Contains("JumpClip", Run("key UpArrow", "wait 0.2", "show"));
            Assert.DoesNotContain("y 1.00", Show());
            // After 1 s the jump is over; DownArrow rolls and y drops below 1.
            Assert.Contains("y 0.", Run("wait 1", "key DownArrow", "wait 0.1", "show"));
        }

        [Fact]
        public void PauseStopsTheRunAndResumeRestartsItAfterACountdown()
        {
            PlayAfterTutorial();
            var paused = Run("wait 1", "click PauseButton", "show");
            Assert.Contains("PauseView/PanelElements", paused);
            // While paused, the level z stays the same across 1 s of waiting, and muting works
            // without resuming.
            Assert.Equal(LevelZ(paused), LevelZ(Run("click MuteButton", "wait 1", "show")));
            Assert.Contains("(muted)", Show());

            var counting = Run("click UnMuteButton", "click ResumeButton", "show");
            Assert.Equal("3", Text(counting, "PauseTimer"));
            // The countdown starts at 3. After 3.5 s the run has resumed and the level has moved
            // on by more than 1.
            Assert.True(LevelZ(Run("wait 3.5", "show")) < LevelZ(counting) - 1f);
        }

        [Fact]
        public void AnAcceptedSecondChanceRevivesTheRunnerAfterTheCountdown()
        {
            // This is a first run without the tutorial flag: the bump comes 2 s in and the popup
            // is up by 4.5 s.
            Run("click PlayButton", "wait 4.5", "click AcceptButton");
            var reviving = Show();
            Assert.Equal("3", Text(reviving, "PauseTimer"));
            Assert.DoesNotContain("SecondChancePopup", reviving);
            Assert.True(LevelZ(Run("wait 3.5", "show")) < LevelZ(reviving) - 1f);
        }

        [Fact]
        public void AGoalIsShownOnceTheTutorialIsPlayed()
        {
            PlayAfterTutorial();
            var goal = Run("wait 0.5", "show");
            Assert.NotEqual("", Text(goal, "Description"));
            Assert.StartsWith("0/", Text(goal, "Progress"));
        }

        [Fact]
        public void BoughtBonzoIsPickedUpThenItsModeEndsOnTimeOut()
        {
            session.SetBonzoActive(1);
            PlayAfterTutorial();
            Run("key RightArrow");
            // Polls in half seconds for up to 40 s until the runner has picked up Bonzo.
            Until("Player/BonzoModel", 40f);
            Assert.Contains("Hud/BonzoTimer", Show());
            // 12 s later the model is back to Willy, so Bonzo mode has timed out.
            Assert.Contains("Player/WillyModel", Run("wait 12", "show"));
        }

        [Fact]
        public void ABoughtPowerUpIsPickedUpWithItsTimer()
        {
            session.SetBootsActive(1);
            session.SetUsesBoots(3);
            PlayAfterTutorial();
            Run("key RightArrow");
            Assert.Contains("WillyModel/PowerupBoots", Until("TimerImage[Boots]", 30f));
        }

        [Fact]
        public void OnAPhoneASwipeRightChangesLaneAndASwipeUpJumps()
        {
            Host.Quit();
            // The host is restarted with a second argument of true before the swipe commands
            // below.
            Host.Start(false, true);
            PlayAfterTutorial();
            Assert.Contains("player x 2.50 y 1.00", Run("wait 0.5", "swipe right", "wait 0.3", "show"));
            Assert.Contains("JumpClip", Run("swipe up", "wait 0.2", "show"));
            Assert.DoesNotContain("y 1.00", Show());
        }

        [Fact]
        public void AMovingObstacleOfAHardChunkSwingsAndTurnsBackAtALimit()
        {
            // Registered before Play is clicked. It builds the Game scene as usual, then replaces
            // the difficulty sets with one set holding only Hard at weight 1, so every chunk drawn
            // is Hard.
            Engine.RegisterScene(ScenesConfiguration.Game.SceneName, () =>
            {
                Example.Scenes.Game();
                var difficulties = UnityEngine.Object.FindObjectsOfType<Context>()[0].DefaultConfiguration.GetGameDifficultySettings;
                difficulties.Clear();
                difficulties.Add(new GameDifficultySet { Difficulties = new List<WeightedDifficulty> { new WeightedDifficulty(ChunkDifficulty.Hard, 1) } });
            });
            PlayAfterTutorial();
            Run("key RightArrow");
            var parts = UnityEngine.Object.FindObjectsOfType<MovingHorizontalObstacle>().Select(o => o.MovingPart).ToList();
            Assert.NotEmpty(parts);
            var tracks = parts.Select(p => new List<float>()).ToList();
            // 360 frames, sampling each moving part's x once per frame. This yields one list of
            // positions for each part.
            for (var frame = 0; frame < 6 * 60; frame++)
            {
                Host.Wait(Host.FrameTime);
                for (var i = 0; i < parts.Count; i++) tracks[i].Add(parts[i].position.x);
            }

            // A turn: the x moves one way, then the other; the part turns back at a limit, 2.5 from the middle.
            Assert.Contains(tracks, x => Enumerable.Range(1, x.Count - 2)
                .Any(k => (x[k] - x[k - 1]) * (x[k + 1] - x[k]) < 0 && Math.Abs(x[k]) >= 2.45f));
        }
    }
}
