/*
 * Tests two game-rule objects by pushing values into Subjects and recording what they publish. The
 * goals tracker emits each goal's start, updates and completion, and the bonus scorer turns each
 * completion into points. The mode switcher moves between Willy and Bonzo modes, and a separate
 * listener explains why each Bonzo run ended.
 */
using System.Collections.Generic;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.Goals;
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using UniRx;
using Xunit;

namespace Garvotor.Tests.Game
{
    public class GoalsAndModesTests
    {
        [Fact]
        public void GoalsFollowEachOtherWithRaisedValuesAndPayARisingBonusDoubledByDoubleGoalScore()
        {
            var coins = new Subject<int>();
            var jumps = new Subject<int>();
            var onboarded = new Subject<Unit>();
            var powerUps = new PowerUps(new Subject<float>(), new Subject<GameMode>());
            // The random function always returns 1, so the goal sequence and its values are the
            // same on every run.
            var tracker = new GoalsTracker(coins, new Subject<float>(), jumps, (min, max) => 1,
                new[] { 50, 4, 1 }, new[] { 100, 3, 2 }, onboarded);
            var goals = new List<string>();
            var bonus = 0;
            tracker.OnGoalUpdated.Subscribe(goal => goals.Add(goal.ToString()));
            new GoalsScore(tracker.OnGoalUpdated, 100, powerUps).OnGoalCompletedBonusScore.Subscribe(b => bonus = b);
            tracker.Start();

            // This coin arrives before onboarding ends. No goal is published for it, and it is not
            // counted later: the first update shows 2/3, not 3/3.
            coins.OnNext(1);
            Assert.Empty(goals);
            onboarded.OnNext(Unit.Default);
            coins.OnNext(2);
            coins.OnNext(1);
            // The first completed goal pays the base 100 given to GoalsScore.
            Assert.Equal(100, bonus);
            // DoubleGoalScore is active for 10 s and no time passes, so it covers the next
            // completion.
            powerUps.Add(PowerUpType.DoubleGoalScore, 10f);
            jumps.OnNext(2);

            // The second completion pays more than the first and is doubled, giving 500.
            Assert.Equal(500, bonus);
            Assert.Equal(new[]
            {
                "Started Currency 0/3", "Updated Currency 2/3", "Completed Currency 3/3",
                "Started JumpOver 0/2", "Completed JumpOver 2/2", "Started Currency 0/7"
            }, goals);
        }

        [Fact]
        public void BonzoModeReturnsToWillyOnTimeOutAndOnABumpAndSummarisesWhy()
        {
            var timeline = new Subject<float>();
            var bumps = new Subject<Unit>();
            // Every tick feeds 0.5 s to both the switcher and the end listener.
            var switcher = new GameModeSwitcher(timeline, bumps, 5, 1f);
            var modes = new List<GameMode>();
            var ends = new List<string>();
            switcher.GameModes.Subscribe(modes.Add);
            new EndOfBonzoMode(switcher.GameModes, timeline, new Subject<int>(), Fake.Of<Chunks>(), 5)
                .OnBonzoModeEnded.Subscribe(end => ends.Add(end.EndCause));
            switcher.Start();
            void Tick(int frames)
            {
                for (var i = 0; i < frames; i++)
                    timeline.OnNext(0.5f);
            }

            switcher.SwitchToBonzo();
            Tick(3);
            // The mode starts as Willy, and Bonzo is in effect within 1.5 s of the switch.
            Assert.Equal(new[] { GameMode.WillyMode, GameMode.BonzoMode }, modes);
            Tick(10);
            // Bonzo still holds 6.5 s after the switch.
            Assert.Equal(2, modes.Count);
            Tick(4);
            // Willy is back by 8.5 s after the switch, and the end is recorded as "Time Ended".
            Assert.Equal(GameMode.WillyMode, modes[2]);
            switcher.SwitchToBonzo();
            Tick(3);
            // A bump during Bonzo ends it early, and the end is recorded as "collision".
            bumps.OnNext(Unit.Default);
            Tick(3);

            Assert.Equal(new[] { GameMode.WillyMode, GameMode.BonzoMode, GameMode.WillyMode, GameMode.BonzoMode, GameMode.WillyMode }, modes);
            Assert.Equal(new[] { "Time Ended", "collision" }, ends);
        }
    }
}
