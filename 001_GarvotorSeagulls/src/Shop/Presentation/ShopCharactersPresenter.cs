/*
 * Subscribes the view's Bonzo purchase click stream to the view's purchase check on construction,
 * and keeps that stream in a private property.
 */
using System;
using Garvotor.Seagulls.Shop.Presentation.Interfaces;
using UniRx;

namespace Garvotor.Seagulls.Shop.Presentation
{
    public class ShopCharactersPresenter
    {
        public ShopCharactersPresenter(ShopCharactersView charactersView)
        {
            OnBonzoPurchase = charactersView.OnBonzoPurchase;

            OnBonzoPurchase.Subscribe(_ => charactersView.ActivateConfirmBonzoPurchasePanel());
        }

        private IObservable<Unit> OnBonzoPurchase { get; }
    }
}
