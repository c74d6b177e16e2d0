/*
 * Grants timed power-ups. Each type gets a duration set at construction, and Duration maps the
 * type to its time before PowerUps.Add receives both. Do guards on the pickup id and plays the
 * sound; DoTest skips the pickup entirely.
 */
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using Garvotor.Seagulls.Game.Core.Domain.Services;
using Garvotor.Seagulls.Game.Delivery.View.SoundEffects;
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Actions
{
    /// <summary>
    /// Do takes a pickup; DoTest adds the power-up without one, for the dev keys.
    /// </summary>
    public class PowerUpAction
    {
        private readonly PowerUps powerUps;
        private readonly PowerUpPickUps powerUpPickUps;
        /// <summary>
        /// These durations are fixed for the action's lifetime and use whatever time unit
        /// PowerUps.Add expects.
        /// </summary>
        private readonly float magnetTime;
        private readonly float bootsTime;
        private readonly float doubleCoinsTime;
        private readonly float doubleGoalScoreTime;
        private readonly ISubject<SfxEvents> onSfx;

        public PowerUpAction(PowerUps powerUps, PowerUpPickUps powerUpPickUps, float magnetTime, float bootsTime,
                             float doubleCoinsTime, float doubleGoalScoreTime, ISubject<SfxEvents> onSfx)
        {
            this.powerUps = powerUps;
            this.powerUpPickUps = powerUpPickUps;
            this.magnetTime = magnetTime;
            this.bootsTime = bootsTime;
            this.doubleCoinsTime = doubleCoinsTime;
            this.doubleGoalScoreTime = doubleGoalScoreTime;
            this.onSfx = onSfx;
        }

        public void Do(PowerUpType type, int id)
        {
            // A pickup id that is no longer held is ignored, so neither a power-up nor a sound
            // comes from it.
            if (!powerUpPickUps.Exists(id))
                return;

            powerUpPickUps.RemoveWithEffect(id);
            // Reusing DoTest means both paths take the same duration for the same type.
            DoTest(type);
            onSfx.OnNext(SfxEvents.PowerUpPickup);
        }

        public void DoTest(PowerUpType type)
        {
            powerUps.Add(type, Duration(type));
        }

        private float Duration(PowerUpType type)
        {
            switch (type)
            {
                case PowerUpType.Boots:
                    return bootsTime;
                case PowerUpType.DoubleCoins:
                    return doubleCoinsTime;
                case PowerUpType.DoubleGoalScore:
                    return doubleGoalScoreTime;
                // CoinMagnet has no case of its own and gets the magnet time. Any PowerUpType
                // added later would also fall here unless it is given a case.
                default:
                    return magnetTime;
            }
        }
    }
}
