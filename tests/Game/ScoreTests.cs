/*
 * Checks how Score folds distance, a running coin total and a goal bonus into one score and
 * signals a beaten high score, and how EndOfLevel turns deaths and second-chance answers into a
 * single run summary. Run builds an EndOfLevel over a given stored high score and pushes one
 * score, run time and distance so later deaths have values to report.
 */
using System.Collections.Generic;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;
using Garvotor.Seagulls.Metagame.Core.Domain.Services;
using UniRx;
using Xunit;

namespace Garvotor.Tests.Game
{
    public class ScoreTests
    {
        [Fact]
        public void ScoreIsDistancePlusTwoPerCoinPlusGoalBonusAndBeatsAStoredHighScoreOnce()
        {
            var distance = new Subject<float>();
            var coins = new Subject<int>();
            var bonus = new Subject<int>();
            var score = new Score(distance, Coins.AccumulateCoins(coins), bonus, 110);
            var scores = new List<int>();
            var beaten = 0;
            score.OnUpdated.Subscribe(scores.Add);
            score.OnHighScoreBeaten.Subscribe(_ => beaten++);

            distance.OnNext(100.7f);
            bonus.OnNext(0);
            coins.OnNext(1);
            coins.OnNext(2);
            bonus.OnNext(20);
            distance.OnNext(200f);

            // Six pushes give five scores: 100.7 loses its fraction, coins count twice their
            // running total (1 gives 102, then 1 + 2 = 3 gives 106), the bonus adds 20 and
            // distance 200 gives 226; only 126 crosses 110, so beaten fires once.
            Assert.Equal(new[] { 100, 102, 106, 126, 226 }, scores);
            Assert.Equal(1, beaten);
        }

        [Fact]
        public void AFirstRunHasNoHighScoreToBeat()
        {
            var distance = new Subject<float>();
            var beaten = false;
            // A stored high score of 0 means no earlier run, so even 500 is not reported as
            // beaten.
            new Score(distance, Observable.Return(0), Observable.Return(0), 0)
                .OnHighScoreBeaten.Subscribe(_ => beaten = true);

            distance.OnNext(500f);

            Assert.False(beaten);
        }

        private static (Subject<Unit> deaths, Subject<bool> secondChance, List<EndOfLevelMessage> ended) Run(int storedHighScore)
        {
            var deaths = new Subject<Unit>();
            var secondChance = new Subject<bool>();
            var timeline = new Subject<float>();
            var score = new Subject<int>();
            var distance = new Subject<float>();
            var end = new EndOfLevel(deaths, Fake.Of<Chunks>(("get_CurrentChunkInPlay", _ => "chunk")),
                Coins.AccumulateCoins(Observable.Return(3)), score, timeline, distance,
                Fake.Of<GameSession>(("get_HighScore", _ => storedHighScore)), secondChance);
            var ended = new List<EndOfLevelMessage>();
            end.OnEnded.Subscribe(ended.Add);
            score.OnNext(120);
            timeline.OnNext(2f);
            distance.OnNext(80f);
            return (deaths, secondChance, ended);
        }

        [Fact]
        public void TheSecondDeathEndsTheRunWithItsSummary()
        {
            var (deaths, _, ended) = Run(100);

            // One death leaves the run going, and a third death after the ending one adds no
            // second summary.
            deaths.OnNext(Unit.Default);
            Assert.Empty(ended);
            deaths.OnNext(Unit.Default);
            deaths.OnNext(Unit.Default);

            var end = Assert.Single(ended);
            Assert.Equal(("chunk", 3, 120, 2f, 80f), (end.ChunkName, end.TotalCurrency, end.Score, end.RunTime, end.Distance));
            // The summary carries the values Run pushed, and 120 beats the stored 100, so it
            // becomes the high score.
            Assert.Equal((120, true), (end.HighScore, end.HighScoreBeaten));
        }

        [Fact]
        public void ARejectedSecondChanceEndsTheRunAndAnAcceptedOneDoesNot()
        {
            var (deaths, secondChance, ended) = Run(500);

            deaths.OnNext(Unit.Default);
            // Accepting the offered second chance keeps the run going; refusing it ends the run at
            // once.
            secondChance.OnNext(true);
            Assert.Empty(ended);
            secondChance.OnNext(false);

            var end = Assert.Single(ended);
            // The stored 500 is above the run's 120, so it stays the high score and is not beaten.
            Assert.Equal((500, false), (end.HighScore, end.HighScoreBeaten));
        }
    }
}
