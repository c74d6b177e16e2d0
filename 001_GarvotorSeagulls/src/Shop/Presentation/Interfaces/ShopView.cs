/*
 * Shop frame that emits home, tab, confirm and cancel events. It opens the character or power-up
 * shop, confirms a purchase, or closes the confirmation panel.
 */
using System;
using UniRx;

namespace Garvotor.Seagulls.Shop.Presentation.Interfaces
{
    public interface ShopView
    {
        IObservable<Unit> OnHome { get; }
        IObservable<Unit> OnCharacterShop { get; }
        IObservable<Unit> OnPowerUpShop { get; }
        IObservable<Unit> OnConfirmPurchase { get; }
        IObservable<Unit> OnCancelPurchase { get; }
        void OpenCharacterShop();
        void OpenPowerUpShop();
        void ConfirmPurchase();
        void CloseConfirmPanel();
    }
}
