/*
 * Exercises the shared functional helpers: Either and Failable chains, value and type matching,
 * the weighted random list and the object pool. Each test builds a small value, runs it through
 * the helper and reads the outcome back through SelectOrElse, Map or the pooled objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Seagulls.Generic;
using UniRx;
using Xunit;

namespace Garvotor.Tests.Generic
{
    public class FunctionalTests
    {
        [Fact]
        public void EitherMapsTheRightSideAndTurnsAFailedCheckIntoLeft()
        {
            var doubled = 5.ToEither().WithLeft<string>().Select(x => x * 2);
            // 10 fails the over-100 check, so the value becomes the left "too small" and the later
            // Select is skipped.
            var checkedValue = doubled.Where(x => x > 100, () => "too small").Select(x => x + 1);

            Assert.Equal("10", doubled.SelectOrElse(left => left, right => right.ToString()));
            Assert.Equal("too small", checkedValue.SelectOrElse(left => left, right => right.ToString()));
        }

        [Fact]
        public void AFailableChainStopsAtTheFirstError()
        {
            var error = new InvalidOperationException("broken");
            var calls = 0;

            // Once a step yields the error, later steps never run and the very same exception
            // instance comes out.
            var result = 2.ToFailable()
                .SelectMany(x => error.ToFailable<int>())
                .SelectMany(x => { calls++; return (x + 1).ToFailable(); });

            Assert.Same(error, result.SelectOrElse(e => e, _ => null));
            Assert.Equal(0, calls);
        }

        [Fact]
        public void MatchTakesTheMatchingCaseOrTheDefault()
        {
            var seen = new List<string>();

            ((object)"text").MatchTypeDo().To<string>(s => seen.Add(s)).To<Exception>(e => seen.Add("exception"));

            Assert.Equal("two", 2.MatchValue("none").To(1, () => "one").To(2, () => "two").Map());
            Assert.Equal("none", 3.MatchValue("none").To(1, () => "one").Map());
            // Only the string case ran; the Exception case is skipped for a string.
            Assert.Equal(new[] { "text" }, seen);
            Assert.False(Match.TypeTo<int>("text").HasValue);
        }

        [Fact]
        public void AWeightedListNeverPicksAZeroWeight()
        {
            var list = new WeightedList<string>
            {
                new WeightedListItem<string>("never", 0),
                new WeightedListItem<string>("always", 3)
            };

            // Twenty draws never return the zero-weight item, and an empty list gives null.
            Assert.All(Enumerable.Range(0, 20), _ => Assert.Equal("always", list.GetItem()));
            Assert.Null(new WeightedList<string>().GetItem());
        }

        [Fact]
        public void APoolReusesDespawnedElementsAndGrowsWhenEmpty()
        {
            var created = 0;
            // Two spawns with no despawn between them make two creations in all, and Despawn runs
            // its callback on the element before it is handed out again.
            var pool = new Pool<List<int>>(() => { created++; return new List<int>(); }, _ => { }, 1);

            var first = pool.Spawn();
            pool.Spawn();
            pool.Despawn(first, element => element.Add(-1));

            Assert.Equal(2, created);
            Assert.Same(first, pool.Spawn());
            Assert.Equal(new[] { -1 }, first);
        }
    }
}
