/*
 * Character shop view: emits Bonzo purchase requests and opens the purchase confirmation panel.
 */
using System;
using UniRx;
namespace Garvotor.Seagulls.Shop.Presentation.Interfaces
{
    public interface ShopCharactersView
    {
        IObservable<Unit> OnBonzoPurchase { get; }
        void ActivateConfirmBonzoPurchasePanel();
    }
}
