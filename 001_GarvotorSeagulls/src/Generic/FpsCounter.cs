/*
 * Samples frame rate from a stream of frame durations in seconds: once on the first value, then
 * about every five seconds. Each sample stores 1/duration truncated to an int, so 0.016 s records
 * 62.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace Garvotor.Seagulls.Generic
{
    public class FpsCounter
    {
        private readonly IObservable<float> seconds;
        
        public readonly List<int> RegisteredFps = new List<int>();

        public FpsCounter(IObservable<float> seconds)
        {
            this.seconds = seconds;
            seconds.First().Subscribe(RecordFps);
            WaitUntil();
        }

        /// <summary>
        /// Average and LowestFps both throw InvalidOperationException until a sample exists.
        /// </summary>
        public int Average => (int)RegisteredFps.Average(x => x);
        
        public int LowestFps => RegisteredFps.Min();

        private void WaitUntil()
        {
            // Each call subscribes afresh, so the running total restarts at zero; when it reaches
            // 5 seconds, one duration is taken and RecordFpsAndRepeat re-arms the wait.
            seconds.Scan(0f, (acc, deltaSeconds) => acc + deltaSeconds).Where(tms => tms >= 5f).CombineLatest(seconds, (t, s) => s).First().Subscribe(RecordFpsAndRepeat);
        }

        private void RecordFps(float sec)
        {
            RegisteredFps.Add((int) (1 / sec));
        }

        private void RecordFpsAndRepeat(float sec)
        {
            RecordFps(sec);
            WaitUntil();
        }
    }
}
