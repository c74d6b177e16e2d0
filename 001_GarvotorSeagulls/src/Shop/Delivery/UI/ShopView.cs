/*
 * Main shop screen that switches between the character and power-up tabs, owns the shared
 * confirm-purchase panel and shows the currency total. The sub-views set selectedPurchase and open
 * the confirm panel after their own checks. When the confirm button fires, ConfirmPurchase calls
 * the matching sub-view purchase and then refreshes the total. Button clicks reach these methods
 * through the ShopPresenter that Delivery creates.
 */
using System;
using Garvotor.Seagulls.Game.Core.Infrastructure;
using Garvotor.Seagulls.Game.Delivery;
using Garvotor.Seagulls.Generic;
using Garvotor.Seagulls.Metagame.Core.Infrastructure;
using Garvotor.Seagulls.Shop.Presentation;
using Garvotor.Seagulls.Shop.Presentation.Interfaces;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Garvotor.Seagulls.Shop.Delivery.UI
{
    public class ShopView : MonoBehaviour, Garvotor.Seagulls.Shop.Presentation.Interfaces.ShopView
    {
        /// <summary>
        /// Identifies which item the open confirm panel refers to.
        /// </summary>
        public enum SelectedPurchase
        {
            Bonzo,
            Boots,
            DoubleCoins,
            DoubleGoalScore,
            CoinMagnet
        }
        
        public GameObject ConfirmPurchasePanel;
        public GameObject CharacterPanel;
        public Button CharacterShop;
        public GameObject PowerUpPanel;
        public Button PowerUpShop;
        public Button HomeButton;
        public Button ConfirmPurchaseButton;
        public Button CancelPurchaseButton;
        public DynamicText Currency;

        /// <summary>
        /// Offset added to or subtracted from a tab button's anchored position when its tab is
        /// deselected or selected; it is set in Start.
        /// </summary>
        private Vector2 moveButtonPosition;
        private UnityGameSession session;

        /// <summary>
        /// Written by the sub-views just before they open the confirm panel, so confirming acts on
        /// the last item whose checks passed.
        /// </summary>
        public SelectedPurchase selectedPurchase;
        
        private ShopPowerUpsView powerUpsView;
        private ShopCharactersView charactersView;

        public IObservable<Unit> OnHome => HomeButton.OnClickAsObservable();
        public IObservable<Unit> OnCharacterShop => CharacterShop.OnClickAsObservable();
        public IObservable<Unit> OnPowerUpShop => PowerUpShop.OnClickAsObservable();
        public IObservable<Unit> OnConfirmPurchase => ConfirmPurchaseButton.OnClickAsObservable();
        public IObservable<Unit> OnCancelPurchase => CancelPurchaseButton.OnClickAsObservable();

        private void Start()
        {
            session = new UnityGameSession();
            moveButtonPosition = new Vector2(0f, 60f);
            // Both sub-views must be on the same GameObject, because ConfirmPurchase calls them
            // directly.
            powerUpsView = gameObject.GetComponent<ShopPowerUpsView>();
            charactersView = gameObject.GetComponent<ShopCharactersView>();
            SetCurrency();
            
            // The character tab button starts non-interactable, as it is after OpenCharacterShop.
            CharacterShop.interactable = false;
        }

        public void OpenCharacterShop()
        {
            CharacterPanel.SetActive(true);
            // The selected tab's button moves down by 60 and is disabled, while the other moves up
            // by 60 and is enabled; for example, a button at y = 100 goes to 40. Because a
            // selected button can't be clicked, the open calls alternate and the offsets stay
            // balanced.
            CharacterShop.GetComponent<RectTransform>().anchoredPosition -= moveButtonPosition;
            CharacterShop.interactable = false;
            
            PowerUpPanel.SetActive(false);
            PowerUpShop.GetComponent<RectTransform>().anchoredPosition += moveButtonPosition;
            PowerUpShop.interactable = true;
        }
        
        public void OpenPowerUpShop()
        {
            CharacterPanel.SetActive(false);
            CharacterShop.GetComponent<RectTransform>().anchoredPosition += moveButtonPosition;
            CharacterShop.interactable = true;
            
            PowerUpPanel.SetActive(true);
            PowerUpShop.GetComponent<RectTransform>().anchoredPosition -= moveButtonPosition;
            PowerUpShop.interactable = false;
        }

        public void ConfirmPurchase()
        {
            // There is no default case, so a value outside the five does nothing. Each branch
            // refreshes the total after the sub-view has deducted the price.
            switch (selectedPurchase)
            {
                case SelectedPurchase.Bonzo:
                    charactersView.PurchaseBonzo();
                    SetCurrency();
                    break;
                case SelectedPurchase.Boots:
                    powerUpsView.PurchaseBoots();
                    SetCurrency();
                    break;
                case SelectedPurchase.CoinMagnet:
                    powerUpsView.PurchaseCoinsMagnet();
                    SetCurrency();
                    break;
                case SelectedPurchase.DoubleCoins:
                    powerUpsView.PurchaseDoubleCoins();
                    SetCurrency();
                    break;
                case SelectedPurchase.DoubleGoalScore:
                    powerUpsView.PurchaseDoubleGoalScore();
                    SetCurrency();
                    break;
            }
        }

        public void CloseConfirmPanel()
        {
            ConfirmPurchasePanel.SetActive(false);
        }

        public void OpenConfirmPurchasePanel()
        {
            ConfirmPurchasePanel.SetActive(true);
        }

        private void SetCurrency()
        {
            // Passes the session's total to the display as a one-element argument array.
            Currency.UpdateDisplay(new object[] { session.TotalCurrency });
        }
    }
}
