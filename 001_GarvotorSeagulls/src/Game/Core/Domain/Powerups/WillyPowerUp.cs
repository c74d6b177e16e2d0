/*
 * A timed power-up whose Timer adds up timeline deltas while unpaused and emits the elapsed time
 * until the duration is reached, then calls deactivate with itself. Elapsed time lives in a field,
 * so ResetPowerup and Resume change a running count.
 */
using System;
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Domain.Powerups
{
    public class WillyPowerUp : PowerUp
    {
        private float elapsedTime;
        private bool unpause = true;

        public WillyPowerUp(PowerUpType type, IObservable<float> timeline, float duration, Action<PowerUp> deactivate)
        {
            Type = type;
            Duration = duration;
            unpause = true;
            // With a duration of 3 and ticks of 1, the timer emits 1 and 2, then completes at 3
            // without emitting it. Every subscription to Timer adds to the same elapsedTime field.
            Timer = timeline.Where(_ => unpause)
                            .Do(dt => elapsedTime += dt)
                            .Select(_ => elapsedTime)
                            .TakeWhile(_ => elapsedTime < duration)
                            .DoOnCompleted(() => deactivate(this));
        }

        public PowerUpType Type { get; }
        public IObservable<float> Timer { get; }
        public float Duration { get; }

        public void ResetPowerup()
        {
            elapsedTime = 0;
        }

        /// <summary>
        /// Sets the elapsed time only; the pause flag stays as it is until Unpause.
        /// </summary>
        public void Resume(float time)
        {
            elapsedTime = time;
        }

        public void Pause()
        {
            unpause = false;
        }

        public void Unpause()
        {
            unpause = true;
        }

    }
}
