/*
 * Turns a stream of float deltas into unit ticks, one each time their running total passes a
 * threshold; the reseteable variant restarts the count from zero whenever the reseter emits.
 */
using System;
using UniRx;

namespace Garvotor.Seagulls.Generic
{
    public static class ObservableEx
    {
        private const float Epsilon = 0.001f;

        /// <summary>
        /// Deltas within 0.001 are dropped, and a sum that would pass the threshold resets to zero,
        /// losing the overshoot. With threshold 5, deltas 3 and 3 give the sums 3 and 0, so one
        /// tick is emitted.
        /// </summary>
        public static IObservable<Unit> EmitOnThreshold(this IObservable<float> source, float threshold) =>
            source.Where(dp => Math.Abs(dp) > Epsilon)
                .Scan(0f, (p, dp) => Math.Abs(p + dp) > threshold ? 0f : p + dp)
                .Where(p => Math.Abs(p) < Epsilon)
                .AsUnitObservable();

        // Restarts EmitOnThreshold whenever the reseter emits
        public static IObservable<Unit> ReseteableEmitOnThreshold(this IObservable<float> source, float threshold, IObservable<Unit> reseter) =>
            reseter.StartWith(Unit.Default)
                .SelectMany(_ => source.EmitOnThreshold(threshold).TakeUntil(reseter));
    }
}
