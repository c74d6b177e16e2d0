/*
 * Calls AttractNearbyCoins on each timeline tick while a CoinMagnet power-up is active and the
 * current game mode is Willy mode.
 */
using System;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.Pieces.Coins;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using UniRx;

namespace Garvotor.Seagulls.Game.Delivery.Presentation.Game
{
    public static class AttractNearbyCoinsPresenter
    {
        public static void DoSubscriptions(Subscriber subscriber, CoinPickUps coinPickUps, IObservable<float> time, IObservable<PowerUp> onPowerUpBegin, IObservable<PowerUp> onPowerUpEnd, IObservable<GameMode> gameModes)
        {
            // CombineLatest emits nothing until gameModes has produced a value, and it also fires
            // when the mode changes.
            subscriber.Subscribe(
                _ => coinPickUps.AttractNearbyCoins(),
                TimeWhileCoinMagnetActive(time,onPowerUpBegin, onPowerUpEnd)
                    .CombineLatest(gameModes, (f, mode) => mode)
                    .Where(mode => mode == GameMode.WillyMode));
        }

        private static IObservable<float> TimeWhileCoinMagnetActive(IObservable<float> timeline, IObservable<PowerUp> OnPowerUpBegin, IObservable<PowerUp> OnPowerUpEnd)
        {
            // Each CoinMagnet begin opens a new run of ticks, which stops at the next CoinMagnet
            // end.
            return OnCoinMagnet(OnPowerUpBegin).SelectMany(_ => timeline.TakeUntil(OnCoinMagnet(OnPowerUpEnd)));
        }

        private static IObservable<PowerUp> OnCoinMagnet(IObservable<PowerUp> OnPowerUp)
        {
            return OnPowerUp.Where(powerUp => powerUp.Type == PowerUpType.CoinMagnet);
        }
    }
}
