/*
 * Shop tab for four power-ups (boots, double coins, double goal score and coins magnet), each with
 * a locked panel, an enabled panel, a usage counter, a price label and a purchase button. Start
 * draws all four from the session and the configuration, then creates a ShopPowerUpsPresenter that
 * routes each purchase button to its ActivateConfirm method. A passing check stores the choice on
 * the sibling ShopView and opens its confirm panel. ShopView.ConfirmPurchase then calls the
 * matching Purchase method, which unlocks the item, deducts its price and refills its usages.
 */
using System;
using Garvotor.Seagulls.Game.Core.Infrastructure;
using Garvotor.Seagulls.Metagame.Core.Infrastructure;
using Garvotor.Seagulls.Shop.Presentation;
using Garvotor.Seagulls.Shop.Presentation.Interfaces;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Seagulls.Shop.Delivery.UI
{
    public class ShopPowerUpsView : MonoBehaviour, Garvotor.Seagulls.Shop.Presentation.Interfaces.ShopPowerUpsView
    {
        public GameObject BootsLockedPanel;
        public GameObject DoubleCoinsLockedPanel;
        public GameObject DoubleGoalScoreLockedPanel;
        public GameObject CoinsMagnetLockedPanel;
        public GameObject BootsEnabledPanel;
        public GameObject DoubleCoinsEnabledPanel;
        public GameObject DoubleGoalScoreEnabledPanel;
        public GameObject CoinsMagnetEnabledPanel;

        public Text BootsUsages;
        public Text DoubleCoinsUsages;
        public Text DoubleGoalScoreUsages;
        public Text CoinsMagnetUsages;

        public Button BootsPurchase;
        public Button DoubleCoinsPurchase;
        public Button DoubleGoalScorePurchase;
        public Button CoinMagnetPurchase;

        public Text BootsPrice;
        public Text DoubleCoinsPrice;
        public Text DoubleGoalScorePrice;
        public Text CoinsMagnetPrice;
        /// <summary>
        /// Animator trigger fired on an item's locked panel when its purchase check fails.
        /// </summary>
        private const string ButtonFailAnimation = "PurchaseFail";

        /// <summary>
        /// Each shop view creates its own UnityGameSession in Start; this one supplies the unlock
        /// flags, usage counts and currency read below.
        /// </summary>
        private UnityGameSession session;
        private Vector2 moveButtonPosition;
        private ShopView shopView;
        private ShopPowerUpsPresenter presenter;

        public UnityGameConfiguration Configuration;
        
        public IObservable<Unit> OnBootsPurchase => BootsPurchase.OnClickAsObservable();
        public IObservable<Unit> OnDoubleGoalScorePurchase => DoubleGoalScorePurchase.OnClickAsObservable();
        public IObservable<Unit> OnDoubleCoinsPurchase => DoubleCoinsPurchase.OnClickAsObservable();
        public IObservable<Unit> OnCoinMagnetPurchase => CoinMagnetPurchase.OnClickAsObservable();
        
        private void Start()
        {
            // The session must exist before the counter and panel updates that follow read from
            // it.
            session = new UnityGameSession();

            // Each counter shows the session's current count over the configured total, so a count
            // of 2 with a total of 5 reads "2/5".
            SetPowerUpUsages(BootsUsages, session.UsedBoots, Configuration.GetBootsUsages);
            SetPowerUpUsages(DoubleCoinsUsages, session.UsedDoubleCoins, Configuration.GetDoubleCoinsUsages);
            SetPowerUpUsages(DoubleGoalScoreUsages, session.UsedDoubleGoalScore, Configuration.GetDoubleGoalScoreUsages);
            SetPowerUpUsages(CoinsMagnetUsages, session.UsedCoinsMagnet , Configuration.GetCoinsMagnetUsages);

            // Unlock flags are ints, and only a value of 1 counts as unlocked here.
            SetUnlockedPowerUpPanel(BootsLockedPanel, BootsEnabledPanel, session.BootsUnlocked == 1);
            SetUnlockedPowerUpPanel(DoubleCoinsLockedPanel, DoubleCoinsEnabledPanel, session.DoubleCoinsUnlocked == 1);
            SetUnlockedPowerUpPanel(DoubleGoalScoreLockedPanel, DoubleGoalScoreEnabledPanel, session.DoubleGoalScoreUnlocked == 1);
            SetUnlockedPowerUpPanel(CoinsMagnetLockedPanel, CoinsMagnetEnabledPanel, session.CoinsMagnetUnlocked == 1);
            
            BootsPrice.text = Configuration.GetBootsPrice.ToString();
            DoubleCoinsPrice.text = Configuration.GetDoubleCoinsPrice.ToString();
            DoubleGoalScorePrice.text = Configuration.GetDoubleGoalScorePrice.ToString();
            CoinsMagnetPrice.text = Configuration.GetCoinsMagnetPrice.ToString();

            // ShopView must be on the same GameObject, or a passing purchase check would throw on
            // the null reference.
            shopView = gameObject.GetComponent<ShopView>();
            // Created last, so purchase clicks are routed only once the panels, counters and
            // prices above are in place.
            presenter = new ShopPowerUpsPresenter(this);
        }

        public void ActivateConfirmBootsPurchasePanel()
        {
            // A purchase is allowed only when the total covers the price and the item's flag is 0.
            // With 120 currency and a price of 100 it passes; with 80 the locked panel plays the
            // fail animation instead.
            if (session.TotalCurrency >= Configuration.GetBootsPrice && session.BootsUnlocked == 0)
            {
                shopView.selectedPurchase = ShopView.SelectedPurchase.Boots;
                shopView.OpenConfirmPurchasePanel();
            }
            else
            {
                BootsLockedPanel.GetComponent<Animator>().SetTrigger(ButtonFailAnimation);
            }
        }
        
        public void ActivateConfirmDoubleCoinsPanel()
        {
            // Same rule as for boots, using the double coins price and flag.
            if (session.TotalCurrency >= Configuration.GetDoubleCoinsPrice && session.DoubleCoinsUnlocked == 0)
            {
                shopView.selectedPurchase = ShopView.SelectedPurchase.DoubleCoins;
                shopView.OpenConfirmPurchasePanel();
            }
            else
            {
                DoubleCoinsLockedPanel.GetComponent<Animator>().SetTrigger(ButtonFailAnimation);
            }
        }

        public void ActivateConfirmDoubleGoalScorePanel()
        {
            // Same rule, using the double goal score price and flag.
            if (session.TotalCurrency >= Configuration.GetDoubleGoalScorePrice && session.DoubleGoalScoreUnlocked == 0)
            {
                shopView.selectedPurchase = ShopView.SelectedPurchase.DoubleGoalScore;
                shopView.OpenConfirmPurchasePanel();
            }
            else
            {
                DoubleGoalScoreLockedPanel.GetComponent<Animator>().SetTrigger(ButtonFailAnimation);
            }
        }
        
        public void ActivateConfirmCoinMagnetPanel()
        {
            // Same rule, using the coins magnet price and flag.
            if (session.TotalCurrency >= Configuration.CoinsMagnetPrice && session.CoinsMagnetUnlocked == 0)
            {
                shopView.selectedPurchase = ShopView.SelectedPurchase.CoinMagnet;
                shopView.OpenConfirmPurchasePanel();
            }
            else
            {
                CoinsMagnetLockedPanel.GetComponent<Animator>().SetTrigger(ButtonFailAnimation);
            }
        }

        /// <summary>
        /// Runs after the player confirms, through ShopView.ConfirmPurchase. The confirm panel is
        /// closed first, then the flag, currency and panels are updated in that order.
        /// </summary>
        public void PurchaseBoots()
        {
            shopView.CloseConfirmPanel();
            session.SetBootsActive(1);
            session.SetCurrency(session.TotalCurrency - Configuration.GetBootsPrice);
            SetUnlockedPowerUpPanel(BootsLockedPanel, BootsEnabledPanel, session.BootsUnlocked == 1);
            // Resets the count to the configured total, so right after buying with a total of 5
            // the counter reads "5/5".
            session.SetUsesBoots(Configuration.GetBootsUsages);
            SetPowerUpUsages(BootsUsages, session.UsedBoots, Configuration.GetBootsUsages);
        }
        
        /// <summary>
        /// Same steps as PurchaseBoots, for double coins.
        /// </summary>
        public void PurchaseDoubleCoins()
        {
            shopView.CloseConfirmPanel();
            session.SetDoubleCoinsActive(1);
            session.SetCurrency(session.TotalCurrency - Configuration.GetDoubleCoinsPrice);
            SetUnlockedPowerUpPanel(DoubleCoinsLockedPanel, DoubleCoinsEnabledPanel, session.DoubleCoinsUnlocked == 1);
            session.SetUsesDoubleCoins(Configuration.GetDoubleCoinsUsages);
            SetPowerUpUsages(DoubleCoinsUsages, session.UsedDoubleCoins, Configuration.GetDoubleCoinsUsages);
        }

        /// <summary>
        /// Same steps, for double goal score.
        /// </summary>
        public void PurchaseDoubleGoalScore()
        {
            shopView.CloseConfirmPanel();
            session.SetDoubleGoalScoreActive(1);
            session.SetCurrency(session.TotalCurrency - Configuration.DoubleGoalScorePrice);
            SetUnlockedPowerUpPanel(DoubleGoalScoreLockedPanel, DoubleGoalScoreEnabledPanel, session.DoubleGoalScoreUnlocked == 1);
            session.SetUsesDoubleGoalScore(Configuration.GetDoubleGoalScoreUsages);
            SetPowerUpUsages(DoubleGoalScoreUsages, session.UsedDoubleGoalScore, Configuration.GetDoubleGoalScoreUsages);
        }
        
        /// <summary>
        /// Same steps, for coins magnet.
        /// </summary>
        public void PurchaseCoinsMagnet()
        {
            shopView.CloseConfirmPanel();
            session.SetCoinsMagnetActive(1);
            session.SetCurrency(session.TotalCurrency - Configuration.GetCoinsMagnetPrice);
            SetUnlockedPowerUpPanel(CoinsMagnetLockedPanel, CoinsMagnetEnabledPanel, session.CoinsMagnetUnlocked == 1);
            session.SetUsesCoinsMagnet(Configuration.GetCoinsMagnetUsages);
            SetPowerUpUsages(CoinsMagnetUsages, session.UsedCoinsMagnet, Configuration.GetCoinsMagnetUsages);
        }
       
        /// <summary>
        /// Shows exactly one of the two panels: the enabled one when unlocked, the locked one
        /// otherwise.
        /// </summary>
        private void SetUnlockedPowerUpPanel(GameObject locked, GameObject active, bool powerUpUnlocked)
        {
            if (powerUpUnlocked)
            {
                active.SetActive(true);
                locked.SetActive(false);
            }
            else
            {
                active.SetActive(false);
                locked.SetActive(true);
            }
        }

        /// <summary>
        /// Formats the label as the first number over the second, so 3 and 5 give "3/5".
        /// </summary>
        private void SetPowerUpUsages(Text usagesText, int remainingUsages, int totalUsages)
        {
            usagesText.text = $"{remainingUsages}/{totalUsages}";
        }
    }
}
