/*
 * Test helpers: a replaying subject, so late subscribers still get earlier values, and an
 * element-by-element float check with a tolerance.
 */
using UniRx;
using System.Collections.Generic;
using NFluent;

namespace Garvotor.Seagulls.Generic
{
    public static class RxTestEx
    {
        public static ISubject<T> TestSubject<T>() => new ReplaySubject<T>();

        public static void CheckEmittedValuesAreClose(
            TestSubscriber<float> subscriber,
            IEnumerable<float> expectedValues,
            float threshold) =>
            subscriber.CheckEmittedValues(expectedValues, (actual, expected) => CloseTo(actual, expected, threshold));

        /// <summary>
        /// Passes when actual lies within threshold of expected.
        /// </summary>
        private static void CloseTo(float actual, float expected, float threshold) =>
            Check.That(actual).IsCloseTo(expected, threshold);
    }
}
