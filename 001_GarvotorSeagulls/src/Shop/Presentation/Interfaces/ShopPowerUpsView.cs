/*
 * Power-up shop view with one purchase event stream and one confirmation-panel opener for each of
 * the four power-ups: boots, double coins, double goal score and coin magnet.
 */
using UniRx;
using System;

namespace Garvotor.Seagulls.Shop.Presentation.Interfaces
{
    public interface ShopPowerUpsView
    {
        IObservable<Unit> OnBootsPurchase { get; }
        IObservable<Unit> OnDoubleGoalScorePurchase { get; }
        IObservable<Unit> OnDoubleCoinsPurchase { get; }
        IObservable<Unit> OnCoinMagnetPurchase { get; }
        void ActivateConfirmBootsPurchasePanel();
        void ActivateConfirmDoubleCoinsPanel();
        void ActivateConfirmDoubleGoalScorePanel();
        void ActivateConfirmCoinMagnetPanel();
    }     
}
