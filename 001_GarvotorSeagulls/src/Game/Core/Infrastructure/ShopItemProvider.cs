using System;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Metagame.Core.Domain.Services;

namespace Garvotor.Seagulls.Game.Core.Infrastructure
{
    /// <summary>
    /// Spends the uses of the power-ups bought in the shop. The session's Used values are the uses
    /// left.
    /// </summary>
    public class ShopItemProvider
    {
        private readonly GameSession session;

        public ShopItemProvider(GameSession session)
        {
            this.session = session;
        }

        /// <summary>
        /// Each unlocked power-up spends one use per run and is locked again when none is left.
        /// </summary>
        public void CheckPowerUpUsage(EndOfLevelMessage endOfLevel)
        {
            UseOnce(session.BootsUnlocked, session.UsedBoots, session.SetUsesBoots, session.SetBootsActive);
            UseOnce(session.DoubleCoinsUnlocked, session.UsedDoubleCoins, session.SetUsesDoubleCoins, session.SetDoubleCoinsActive);
            UseOnce(session.CoinsMagnetUnlocked, session.UsedCoinsMagnet, session.SetUsesCoinsMagnet, session.SetCoinsMagnetActive);
            UseOnce(session.DoubleGoalScoreUnlocked, session.UsedDoubleGoalScore, session.SetUsesDoubleGoalScore, session.SetDoubleGoalScoreActive);
        }

        private static void UseOnce(int unlocked, int usesLeft, Action<int> setUses, Action<int> setActive)
        {
            if (unlocked != 1)
                return;
            setUses(usesLeft - 1);
            if (usesLeft - 1 <= 0)
                setActive(0);
        }
    }
}
