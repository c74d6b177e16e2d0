/*
 * Checks that UnityGameSession keeps progress in PlayerPrefs, over a fresh prefs file per test,
 * and that each run's end spends power-up uses. RunEnd builds an end-of-run message and compares
 * it with the saved high score, as a finished run would.
 */
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using Garvotor.Seagulls.Game.Core.Infrastructure;
using Garvotor.Seagulls.Metagame.Core.Infrastructure;
using UnityEngine;
using Xunit;

namespace Garvotor.Tests.Infrastructure
{
    public class UnityGameSessionTests : PlayerPrefsFile
    {
        private static EndOfLevelMessage RunEnd(int coins, int score, int savedHighScore) =>
            EndOfLevelMessage.Create("chunk", coins, score, 10f, -100f).CheckHighScore(savedHighScore);

        [Fact]
        public void ProgressIsSharedByInstancesAndOutlastsARestart()
        {
            var first = new UnityGameSession();
            first.SetCurrency(40);
            // The run's 25 coins are added to the saved 40, giving 65.
            first.SetCurrency(RunEnd(25, 300, first.HighScore));
            first.SetHighScore(RunEnd(25, 300, first.HighScore));
            first.PlayedFtuxWilly();
            first.AddLostCount();
            first.AddLostCount();
            first.SetGameOver(true);

            // After Engine.Reset a new session reads the same saved values except GameOver, and
            // 120 does not replace the high score of 300.
            Engine.Reset();
            var second = new UnityGameSession();
            second.SetHighScore(RunEnd(0, 120, second.HighScore));

            Assert.Equal(65, second.TotalCurrency);
            Assert.Equal(300, second.HighScore);
            Assert.Equal(1, second.FtuxWilly);
            Assert.Equal(0, second.FtuxBonzo);
            Assert.Equal(2, second.LostCount);
            Assert.False(second.GameOver);
            // Resetting on the second instance shows on the first, so instances share one store.
            second.ResetLostCount();
            Assert.Equal(0, first.LostCount);
        }

        [Fact]
        public void EachRunSpendsAUseOfEveryUnlockedPowerUpAndLocksItWhenNoneIsLeft()
        {
            var session = new UnityGameSession();
            session.SetBootsActive(1);
            session.SetUsesBoots(2);
            session.SetCoinsMagnetActive(1);
            session.SetUsesCoinsMagnet(1);
            var metagame = new UnityMetagameInfrastructure(ScriptableObject.CreateInstance<UnityGameConfiguration>());
            Assert.Equal(new[] { PowerUpType.Boots, PowerUpType.CoinMagnet }, metagame.AvailablePowerUps);

            metagame.ShopItemProvider.CheckPowerUpUsage(RunEnd(0, 0, 0));

            // Used values count uses left: Boots drops from 2 to 1, and the coin magnet reaches 0
            // and leaves the available list.
            Assert.Equal(1, session.UsedBoots);
            Assert.Equal(0, session.UsedCoinsMagnet);
            Assert.Equal(new[] { PowerUpType.Boots }, metagame.AvailablePowerUps);

            metagame.ShopItemProvider.CheckPowerUpUsage(RunEnd(0, 0, 0));

            // With its last use spent Boots is locked too, and DoubleCoins, never unlocked, is not
            // spent.
            Assert.Equal(0, session.BootsUnlocked);
            Assert.Equal(0, session.UsedDoubleCoins);
            Assert.Empty(metagame.AvailablePowerUps);
        }
    }
}
