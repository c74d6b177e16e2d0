/*
 * Timed power-up with a type, a duration and a float Timer stream; it can pause, unpause and
 * reset.
 */
using System;
namespace Garvotor.Seagulls.Game.Core.Domain.Powerups
{
    public interface PowerUp
    {
        float Duration { get; }
        PowerUpType Type { get; }
        IObservable<float> Timer { get; }

        void ResetPowerup();
        void Pause();
        void Unpause();
    }
}
