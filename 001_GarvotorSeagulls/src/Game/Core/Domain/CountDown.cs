/*
 * Drives two countdowns from a timeline of time deltas, each as its own Scan subscription.
 * ResumeOnCountDown unpauses once its seconds run out, and CountDownTime starts a fresh
 * four-second countdown on each resume signal.
 */
using System;
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Domain
{
    public class CountDown
    {
        private readonly IObservable<float> countDownTimeline;
        private readonly ISubject<bool> pauses;
        private readonly ISubject<Unit> resumeGamePlay;

        public CountDown(IObservable<float> countDownTimeline, ISubject<bool> pauses, ISubject<Unit> resumeGamePlay)
        {
            this.countDownTimeline = countDownTimeline;
            this.pauses = pauses;
            this.resumeGamePlay = resumeGamePlay;
        }

        public void ResumeOnCountDown(float seconds)
        {
            // Each call subscribes anew: with 1 second and deltas of 0.4, the totals run 0.6, 0.2,
            // -0.2, false goes to pauses on the third, and First then completes.
            countDownTimeline
                .Scan(seconds, (totalTime, deltaTime) => totalTime - deltaTime)
                .First(time => time <= 0)
                .Subscribe(_ => pauses.OnNext(false));
        }

        public IObservable<float> CountDownTime
        {
            get
            {
                return resumeGamePlay.SelectMany(_ => StartCountDown());
            }
        }

        private IObservable<float> StartCountDown()
        {
            // The seed is not emitted and the first non-positive total ends the stream unsent, so
            // deltas of 1.5 give 2.5, 1.0, then stop.
            return countDownTimeline
                .Scan(4F, (totalTime, deltaTime) => totalTime - deltaTime)
                .TakeWhile(time => time > 0);
        }
    }
}
