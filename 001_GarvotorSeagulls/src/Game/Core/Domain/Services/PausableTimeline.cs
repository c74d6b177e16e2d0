/*
 * Turns a delta-time stream into one that drops ticks while paused. Each delta becomes 0 when
 * paused, and non-positive ticks are filtered out. Pauses start as false, so ticks pass before any
 * pause value arrives.
 */
using System;
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Domain.Services
{
    public static class PausableTimeline
    {
        public static IObservable<float> Create(IObservable<float> sourceTimeline, IObservable<bool> pauses) 
            => sourceTimeline.CombineLatest(pauses.StartWith(false), StopTimeWhenPaused)
                             .Where(TimeIsPassing)
                             .Share();

        private static bool TimeIsPassing(float deltaTime) => deltaTime > 0.0f;
        
        private static float StopTimeWhenPaused(float deltaTime, bool isPaused) => isPaused ? 0.0f : deltaTime;
    }
}
