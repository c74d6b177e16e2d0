/*
 * Builds per-frame time streams on UniRx: Start emits each frame's delta time, and the extensions
 * turn such a stream into running timers and delays.
 */
using System;
using UniRx;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Core.Infrastructure {
    public static class Timeline {

        public static IObservable<float> Start() {
            return Observable.EveryUpdate().Select(_ => Time.deltaTime);
        }

        /// <summary>
        /// Emits the running total from 0 while it stays below time, then exactly time, and
        /// completes. With time 1 and deltas 0.4, 0.4, 0.4, it emits 0, 0.4, 0.8, 1.
        /// </summary>
        public static IObservable<float> Timer(this IObservable<float> timeline, float time) {
            return timeline.StartWith(0f)
                .Scan(0f, (total, delta) => total + delta)
                .TakeWhile(total => total < time)
                .Concat(Observable.Return(time));
        }

        public static IObservable<T> TimeLineDelay<T>(this IObservable<T> observable, IObservable<float> timeLine, float delay) {
            return observable.SelectMany(returnValue => Wait(timeLine, delay).Select(_ => returnValue));
        }

        /// <summary>
        /// Emits once, on the first frame the summed deltas pass delay, carrying the last total not
        /// above it; this is 0 if the first delta already passes delay.
        /// </summary>
        public static IObservable<float> Wait(this IObservable<float> timeline, float delay) {
            return timeline
                .Scan(0f, (total, dt) => total + dt)
                .TakeWhile(x => x <= delay)
                .LastOrDefault();
        }

        public static void TimeLineDelay<T>(this ISubject<T> subject, T onNextValue, IObservable<float> timeLine, float delay) {
            Wait(timeLine, delay).Subscribe(_ => subject.OnNext(onNextValue));
        }
    }
}
