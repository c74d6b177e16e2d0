/*
 * Binds the main shop view's buttons. Tab switching, confirm and cancel are subscribed to view
 * methods in the constructor, while OnHome is exposed without a handler so ShopContext can attach
 * scene loading and the sound effect.
 */
using System;
using Garvotor.Seagulls.Shop.Presentation.Interfaces;
using UniRx;

namespace Garvotor.Seagulls.Shop.Presentation
{
    public class ShopPresenter
    {
        public ShopPresenter(ShopView shopView)
        {
            OnHome = shopView.OnHome;
            OnCharacterShop = shopView.OnCharacterShop;
            OnPowerUpShop = shopView.OnPowerUpShop;
            OnConfirmPurchase = shopView.OnConfirmPurchase;
            OnCancelPurchase = shopView.OnCancelPurchase;

            OnCharacterShop.Subscribe(_ => shopView.OpenCharacterShop());
            OnPowerUpShop.Subscribe(_ => shopView.OpenPowerUpShop());
            OnConfirmPurchase.Subscribe(_ => shopView.ConfirmPurchase());
            // Cancelling only hides the confirm panel; selectedPurchase keeps its value until the
            // next passing check overwrites it.
            OnCancelPurchase.Subscribe(_ => shopView.CloseConfirmPanel());
        }

        public IObservable<Unit> OnHome { get; }
        private IObservable<Unit> OnCharacterShop { get; }
        private IObservable<Unit> OnPowerUpShop { get; }
        private IObservable<Unit> OnConfirmPurchase { get; }
        private IObservable<Unit> OnCancelPurchase { get; }
    }
}
