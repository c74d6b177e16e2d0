/*
 * Takes a coin the player touched. The pickup is removed with its effect, the coin's value goes to
 * the subscribers of the coin stream, and then the pickup sound is requested. The action only
 * reads the power-up state and never changes it.
 */
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.Pieces.Coins;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using Garvotor.Seagulls.Game.Core.Domain.Services;
using Garvotor.Seagulls.Game.Delivery.View.SoundEffects;
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Actions
{
    /// <summary>
    /// A coin counts once: 2 while DoubleCoins is active, 1 otherwise.
    /// </summary>
    public class CoinPickUpAction
    {
        private readonly CoinPickUps coinPickUps;
        private readonly ISubject<int> onCoinsPickedUp;
        private readonly PowerUps powerUps;
        private readonly ISubject<SfxEvents> onSfx;

        public CoinPickUpAction(CoinPickUps coinPickUps, ISubject<int> onCoinsPickedUp, PowerUps powerUps,
                                ISubject<SfxEvents> onSfx)
        {
            this.coinPickUps = coinPickUps;
            this.onCoinsPickedUp = onCoinsPickedUp;
            this.powerUps = powerUps;
            this.onSfx = onSfx;
        }

        public void Do(int id)
        {
            // An id that the pickup set does not hold is ignored, so nothing is counted and no
            // sound plays for it.
            if (!coinPickUps.Exists(id))
                return;

            // The pickup is removed before the value is published, so subscribers reacting to the
            // count find the coin already gone.
            coinPickUps.RemoveWithEffect(id);
            onCoinsPickedUp.OnNext(powerUps.IsActive(PowerUpType.DoubleCoins) ? 2 : 1);
            onSfx.OnNext(SfxEvents.CoinPickup);
        }
    }
}
