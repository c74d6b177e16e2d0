/*
 * On construction, takes the four power-up purchase click streams from the view and subscribes
 * each to the matching confirm-panel check on the same view. The streams are kept only in private
 * properties. The subscriptions are made once, when ShopPowerUpsView.Start creates this presenter.
 */
using System;
using Garvotor.Seagulls.Shop.Presentation.Interfaces;
using UniRx;

namespace Garvotor.Seagulls.Shop.Presentation
{
    public class ShopPowerUpsPresenter
    {
        public ShopPowerUpsPresenter(ShopPowerUpsView powerUpsView)
        {
            OnBootsPurchase = powerUpsView.OnBootsPurchase;
            OnDoubleCoinsPurchase = powerUpsView.OnDoubleCoinsPurchase;
            OnDoubleGoalScorePurchase = powerUpsView.OnDoubleGoalScorePurchase;
            OnCoinMagnetPurchase = powerUpsView.OnCoinMagnetPurchase;

            // Each click runs the check, which either opens the confirm panel or plays the fail
            // animation.
            OnBootsPurchase.Subscribe(_ => powerUpsView.ActivateConfirmBootsPurchasePanel());
            OnDoubleCoinsPurchase.Subscribe(_ => powerUpsView.ActivateConfirmDoubleCoinsPanel());
            OnDoubleGoalScorePurchase.Subscribe(_ => powerUpsView.ActivateConfirmDoubleGoalScorePanel());
            OnCoinMagnetPurchase.Subscribe(_ => powerUpsView.ActivateConfirmCoinMagnetPanel());
        }

        private IObservable<Unit> OnBootsPurchase { get; }
        
        private IObservable<Unit> OnDoubleCoinsPurchase { get; }
        
        private IObservable<Unit> OnDoubleGoalScorePurchase { get; }
        
        private IObservable<Unit> OnCoinMagnetPurchase { get; }
    }
}
