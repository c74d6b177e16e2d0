/*
 * Tracks timed power-ups and publishes their begin, end, pause and resume events. Add starts a
 * WillyPowerUp or restarts an active one of the same type. Each one runs on the shared timeline
 * and receives Remove as its callback. Leaving WillyMode moves every active power-up into a paused
 * list, and returning restores them, so IsActive reports only power-ups running in WillyMode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;

namespace Garvotor.Seagulls.Game.Core.Domain
{
    public class PowerUps
    {
        readonly ISubject<PowerUp> beginPowerup;
        readonly ISubject<PowerUp> endPowerup;
        readonly ISubject<PowerUp> pausePowerup;
        readonly ISubject<PowerUp> resumePowerup;

        readonly List<PowerUp> activePowerUps = new List<PowerUp>();
        readonly List<PowerUp> pausedPowerUps = new List<PowerUp>();

        readonly IObservable<float> timeline;

        public PowerUps(IObservable<float> timeline, IObservable<GameMode> gameMode)
        {
            this.timeline = timeline;
            beginPowerup = new Subject<PowerUp>();
            endPowerup = new Subject<PowerUp>();
            pausePowerup = new Subject<PowerUp>();
            resumePowerup = new Subject<PowerUp>();
            gameMode.Subscribe(PauseOrResumePowerUps);
        }

        public IObservable<PowerUp> BeginPowerup => beginPowerup;
        public IObservable<PowerUp> EndPowerup => endPowerup;
        public IObservable<PowerUp> PausePowerup => pausePowerup;
        public IObservable<PowerUp> ResumePowerup => resumePowerup;

        public void Add(PowerUpType type, float duration)
        {
            // A second pickup of a type that is already active resets the existing power-up and
            // raises no events.
            if (activePowerUps.Any(p => p.Type == type))
            {
                activePowerUps.First(p => p.Type == type).ResetPowerup();
                return;
            }
            var powerUp = new WillyPowerUp(type, timeline, duration, Remove);

            activePowerUps.Add(powerUp);
            OnStartPowerUp(powerUp);
        }

        void Remove(PowerUp powerUp)
        {
            activePowerUps.Remove(powerUp);
            OnEndPowerUp(powerUp);
        }

        public bool IsActive(PowerUpType type)
        {
            return activePowerUps.Any(powerup => powerup.Type == type);
        }

        void OnStartPowerUp(PowerUp powerUp)
        {
            beginPowerup.OnNext(powerUp);
            // Resume follows begin, so listeners of ResumePowerup also see each new start.
            resumePowerup.OnNext(powerUp);
        }

        void OnEndPowerUp(PowerUp powerUp)
        {
            endPowerup.OnNext(powerUp);
        }

        void PauseOrResumePowerUps(GameMode mode)
        {
            // Any mode other than WillyMode pauses; a repeated WillyMode with nothing paused does
            // nothing.
            if (mode != GameMode.WillyMode)
            {
                foreach (var powerUp in activePowerUps)
                {
                    powerUp.Pause();
                    pausedPowerUps.Add(powerUp);
                    pausePowerup.OnNext(powerUp);
                }
                activePowerUps.Clear();
            }
            else
            {
                foreach (var powerUp in pausedPowerUps)
                {
                    powerUp.Unpause();
                    activePowerUps.Add(powerUp);
                    resumePowerup.OnNext(powerUp);
                }
                pausedPowerUps.Clear();
            }
        }
    }
}
