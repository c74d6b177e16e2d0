/*
 * Builds the shop scene in code over a fresh PlayerPrefs file, saves a coin balance and buys items
 * by clicking their buttons. Results are read from a UnityGameSession and from the views: unlocked
 * flags, the remaining balance, shown texts, panels and the PurchaseFail animator flag.
 */
using Garvotor.Seagulls.Game.Core.Infrastructure;
using Garvotor.Seagulls.Metagame.Core;
using Garvotor.Seagulls.Metagame.Core.Infrastructure;
using Garvotor.Seagulls.Shop.Delivery;
using Garvotor.Seagulls.Shop.Delivery.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Garvotor.Tests.Infrastructure
{
    /// <summary>
    /// The shop scene's views and context, joined as the scene holds them, over saved coins.
    /// </summary>
    public class ShopTests : PlayerPrefsFile
    {
        private readonly ShopView shop;
        private readonly ShopCharactersView characters;
        private readonly ShopPowerUpsView powerUps;
        private readonly UnityGameSession session = new UnityGameSession();

        public ShopTests()
        {
            var views = new GameObject("Shop");
            shop = views.AddComponent<ShopView>();
            characters = views.AddComponent<ShopCharactersView>();
            powerUps = views.AddComponent<ShopPowerUpsView>();
            Engine.FillBlanks(shop);
            Engine.FillBlanks(characters);
            Engine.FillBlanks(powerUps);
            // A bare {0} format makes the shown balance the plain number, which the asserts
            // compare as text.
            shop.Currency.TextFormat = "{0}";
            shop.Currency.gameObject.AddComponent<Text>();
            shop.ConfirmPurchasePanel.SetActive(false);
            // Animators on the locked panels give the failed-purchase flag somewhere to be read.
            characters.BonzoLockedPanel.AddComponent<Animator>();
            powerUps.BootsLockedPanel.AddComponent<Animator>();
            var context = new GameObject("ShopContext").AddComponent<ShopContext>();
            context.Delivery = new Delivery { ShopView = shop, ShopCharactersView = characters, ShopPowerUpsView = powerUps };
        }

        private void OpenWith(int coins)
        {
            // Coins are saved before the frame runs, so whatever the shop reads on that frame
            // already sees them.
            session.SetCurrency(coins);
            Engine.Frame(1 / 60f);
        }

        private void Buy(Button item)
        {
            item.onClick.Invoke();
            // Confirms only if the panel opened; the tests without enough coins expect it to stay
            // closed.
            if (shop.ConfirmPurchasePanel.activeSelf)
                shop.ConfirmPurchaseButton.onClick.Invoke();
        }

        [Fact]
        public void BonzoIsBoughtWithEnoughCoinsAndJoinsTheRuns()
        {
            OpenWith(600);

            Buy(characters.BonzoPurchase);

            Assert.Equal(1, session.BonzoUnlocked);
            // 600 - 100 shows Bonzo costs 500 with this configuration.
            Assert.Equal(100, session.TotalCurrency);
            Assert.Equal("100", shop.Currency.GetComponent<Text>().text);
            Assert.True(characters.BonzoEnabledPanel.activeSelf);
            // A metagame built from the same configuration now lists Bonzo as playable.
            var metagame = new UnityMetagameInfrastructure(characters.Configuration);
            Assert.Equal(new[] { AvailableCharacters.Bonzo }, metagame.AvailableCharacters);
        }

        [Fact]
        public void APowerUpIsBoughtWithEnoughCoinsWithAllItsUses()
        {
            OpenWith(150);

            Buy(powerUps.BootsPurchase);

            Assert.Equal(1, session.BootsUnlocked);
            // 150 - 50 shows Boots cost 100, and all three uses are granted.
            Assert.Equal(50, session.TotalCurrency);
            Assert.Equal("3/3", powerUps.BootsUsages.text);
        }

        [Fact]
        public void WithoutEnoughCoinsNothingIsBought()
        {
            OpenWith(50);

            Buy(characters.BonzoPurchase);
            Buy(powerUps.BootsPurchase);

            // 50 coins is below both prices, so neither purchase asks for confirmation, both flag
            // PurchaseFail and the balance is untouched.
            Assert.False(shop.ConfirmPurchasePanel.activeSelf);
            Assert.True(characters.BonzoLockedPanel.GetComponent<Animator>().GetBool("PurchaseFail"));
            Assert.True(powerUps.BootsLockedPanel.GetComponent<Animator>().GetBool("PurchaseFail"));
            Assert.Equal(0, session.BonzoUnlocked + session.BootsUnlocked);
            Assert.Equal(50, session.TotalCurrency);
        }
    }
}
