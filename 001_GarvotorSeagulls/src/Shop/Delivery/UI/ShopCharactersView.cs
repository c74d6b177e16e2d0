/*
 * Shows whether the character Bonzo is unlocked, checks whether it can be bought, and carries out
 * the purchase. Start fills in the price, reads the session, sets the panels and creates a
 * ShopCharactersPresenter that routes the purchase button to ActivateConfirmBonzoPurchasePanel.
 * When that check passes, the sibling ShopView records the selection and opens its confirm panel.
 * ShopView.ConfirmPurchase later calls PurchaseBonzo.
 */
using System;
using Garvotor.Seagulls.Game.Core.Infrastructure;
using Garvotor.Seagulls.Game.Delivery;
using Garvotor.Seagulls.Metagame.Core.Infrastructure;
using Garvotor.Seagulls.Shop.Presentation;
using Garvotor.Seagulls.Shop.Presentation.Interfaces;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Seagulls.Shop.Delivery.UI
{
    public class ShopCharactersView : MonoBehaviour, Garvotor.Seagulls.Shop.Presentation.Interfaces.ShopCharactersView
    {
        public Button BonzoPurchase;
        public GameObject BonzoEnabledPanel;
        public GameObject BonzoLockedPanel;

        public Text BonzoPrice;

        public UnityGameConfiguration Configuration;

        private const string ButtonFailAnimation = "PurchaseFail";

        private UnityGameSession session;
        private ShopView shopView;
        private ShopCharactersPresenter presenter;

        public IObservable<Unit> OnBonzoPurchase => BonzoPurchase.OnClickAsObservable();

        private void Start()
        {
            BonzoPrice.text = Configuration.GetBonzoUnlockPrice.ToString();
            session = new UnityGameSession();

            SetUnlockedBonzoPanel();
            
            // ShopView must sit on the same GameObject; otherwise shopView stays null and a
            // passing purchase check would throw.
            shopView = gameObject.GetComponent<ShopView>();
            presenter = new ShopCharactersPresenter(this);
        }
        
        public void ActivateConfirmBonzoPurchasePanel()
        {
            // Buying needs enough currency and an unlock flag of 0. For example, 500 currency
            // against a price of 300 passes, while 200 does not and plays the fail animation.
            if (session.TotalCurrency >= Configuration.BonzoUnlockPrice && session.BonzoUnlocked == 0)
            {
                shopView.selectedPurchase = ShopView.SelectedPurchase.Bonzo;
                shopView.OpenConfirmPurchasePanel();
            }
            else
            {
                BonzoLockedPanel.GetComponent<Animator>().SetTrigger(ButtonFailAnimation);
            }
        }
        
        public void PurchaseBonzo()
        {
            shopView.CloseConfirmPanel();
            session.SetBonzoActive(1);
            // The unlock flag is set before the deduction; with 500 currency and a price of 300,
            // the stored total becomes 200.
            session.SetCurrency(session.TotalCurrency - Configuration.BonzoUnlockPrice);
            SetUnlockedBonzoPanel();
        }

        private void SetUnlockedBonzoPanel()
        {
            // Exactly one of the two panels is shown, and any flag value other than 1 shows the
            // locked panel.
            if (session.BonzoUnlocked == 1)
            {
                BonzoEnabledPanel.SetActive(true);
                BonzoLockedPanel.SetActive(false);
            }
            else
            {
                BonzoEnabledPanel.SetActive(false);
                BonzoLockedPanel.SetActive(true);
            }
        }
    }
}
