/*
 * Tests how levels are built up. Difficulty sets follow one another as time is fed in, and
 * tutorial chunks and onboarding appear only on a player's first Willy run. Chunk and pick-up
 * sinks are fakes whose recorded calls show the order of chunks added. The file also checks the
 * random helpers at their edges: the D100 chance at 0 and 100, a lottery reaching the last
 * element, and an exclusion skipping past a null.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;
using Garvotor.Seagulls.Game.Core.Domain.Pieces.Coins;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using Garvotor.Seagulls.Game.Core.Domain.Services;
using Garvotor.Seagulls.Generic;
using Garvotor.Seagulls.Metagame.Core;
using Garvotor.Seagulls.Metagame.Core.Domain.Services;
using UniRx;
using Xunit;

namespace Garvotor.Tests.Game
{
    public class LevelTests
    {
        /// <summary>
        /// With one difficulty of weight 1, the set always yields that difficulty.
        /// </summary>
        private static GameDifficultySet Set(float duration, ChunkDifficulty difficulty) => new GameDifficultySet
        {
            Duration = duration,
            Difficulties = new List<WeightedDifficulty> { new WeightedDifficulty(difficulty, 1) }
        };

        [Fact]
        public void DifficultySetsFollowEachOtherOverTimeAndTheLastStays()
        {
            var timeline = new Subject<float>();
            var service = new GameDifficultyService(timeline, new List<GameDifficultySet>
            {
                Set(10, ChunkDifficulty.Easy), Set(20, ChunkDifficulty.Medium), Set(5, ChunkDifficulty.Hard)
            });

            // At exactly 10 s the first set, 10 s long, is still in effect: only time past a set's
            // duration moves to the next set.
            timeline.OnNext(10f);
            Assert.Equal(ChunkDifficulty.Easy, service.GetChunkDifficulty);
            timeline.OnNext(1f);
            Assert.Equal(ChunkDifficulty.Medium, service.GetChunkDifficulty);
            // At 31.5 s the run is past 10 + 20 = 30 s, so the third set applies.
            timeline.OnNext(20.5f);
            Assert.Equal(ChunkDifficulty.Hard, service.GetChunkDifficulty);
            timeline.OnNext(100f);
            // At 131.5 s Hard's own 5 s are long over, but the last set stays.
            Assert.Equal(ChunkDifficulty.Hard, service.GetChunkDifficulty);
        }

        [Theory]
        [InlineData(0, "AddInitial AddTutorial AddRegular", true)]
        [InlineData(1, "AddInitial AddRegular AddRegular", false)]
        public void TutorialChunksAndTheOnboardingComeOnlyOnTheFirstRun(int ftuxWilly, string startChunks, bool onboarding)
        {
            // FtuxWilly 0 marks the first run and 1 a later run, as the two cases show.
            var session = Fake.Of<GameSession>(("get_FtuxWilly", _ => ftuxWilly));
            // Each Add call answers with its first argument, and every call is logged so the test
            // can read the order chunks were added in.
            var chunks = Fake.Of<Chunks>(("AddInitial", a => a[0]), ("AddTutorial", a => a[0]), ("AddRegular", a => a[0]));
            var forward = new Subject<float>();
            var modes = new Subject<GameMode>();
            var destroyer = new OutOfBoundsDestroyer(forward, 100f);
            var ids = new Ids();
            var factory = new ChunkFactory(chunks, destroyer, 30f,
                new GameDifficultyService(forward, new[] { Set(10, ChunkDifficulty.Easy) }), Fake.Of<CoinPickUps>(),
                new CharacterPickUpFactory(ids, Fake.Of<CharacterPickUps>(), destroyer, forward, modes, 5f,
                    MathHelper.RollD100Chance, new AvailableCharacters[0]),
                new PowerUpPickUpFactory(ids, Fake.Of<PowerUpPickUps>(), destroyer, MathHelper.RollD100Chance,
                    new PowerUpType[0]),
                ids);
            new ChunkGenerator(forward, factory, modes, session, Fake.Of<CoinPickUps>(), Fake.Of<CharacterPickUps>(),
                Fake.Of<PowerUpPickUps>(), new Subject<Unit>()).GenerateChunks();
            var distance = new Subject<float>();
            var onboardingEnded = false;
            new Onboarding(distance, session).OnEnded.Subscribe(_ => onboardingEnded = true);

            // Entering Willy mode is what the chunks below follow.
            modes.OnNext(GameMode.WillyMode);
            // Onboarding is given a distance of 101, and the theory expects it to end only on the
            // first run.
            distance.OnNext(101f);

            // Only the Add calls are compared, because the fake also logs every other call made on
            // Chunks.
            Assert.Equal(startChunks, string.Join(" ", Fake.Calls(chunks).Where(call => call.StartsWith("Add"))));
            Assert.Equal(onboarding, onboardingEnded);
        }

        [Fact]
        public void RollD100ChanceNeverFiresAtZeroAndAlwaysAtAHundred()
        {
            // 2000 draws at each end: a chance of 0 must never fire, and a chance of 100 must
            // always fire.
            Assert.DoesNotContain(true, Enumerable.Range(0, 2000).Select(_ => MathHelper.RollD100Chance(0)));
            Assert.DoesNotContain(false, Enumerable.Range(0, 2000).Select(_ => MathHelper.RollD100Chance(100)));
        }

        [Fact]
        public void LotteryDrawsEveryElementIncludingTheLast()
        {
            // Drawing one of three 500 times must reach all three values. A draw range that
            // stopped before the last index would never produce 3.
            var drawn = Enumerable.Range(0, 500).SelectMany(_ => new[] { 1, 2, 3 }.Lottery(1)).Distinct().OrderBy(x => x);

            Assert.Equal(new[] { 1, 2, 3 }, drawn);
        }

        [Fact]
        public void PickOneExcludingSkipsTheExcludedElementAlsoBesideANull()
        {
            var picked = Enumerable.Range(0, 200).Select(_ => new[] { "a", null, "b" }.PickOneExcluding("a")).Distinct();

            // Only null and "b" may come out. OrderBy's default string comparer puts null first,
            // which matches the expected order.
            Assert.Equal(new[] { null, "b" }, picked.OrderBy(x => x));
        }
    }
}
