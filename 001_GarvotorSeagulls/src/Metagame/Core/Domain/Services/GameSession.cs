/*
 * Player session state, read through getters and changed only through the methods below. It covers
 * high score, total currency, first-time tutorial flags, a lost-run count, game-over and ended
 * flags, and unlock and usage counters for Bonzo and each power-up. High score and currency are
 * set from an EndOfLevelMessage, not from raw numbers.
 */
using Garvotor.Seagulls.Game.Core.Domain;

namespace Garvotor.Seagulls.Metagame.Core.Domain.Services
{
    public interface GameSession
    {
        int HighScore { get; }
        int TotalCurrency { get; }
        /// <summary>
        /// The Ftux values are ints, not bools, and are set by PlayedFtuxWilly and PlayedFtuxBonzo.
        /// </summary>
        int FtuxWilly { get; }
        int FtuxBonzo { get; }
        /// <summary>
        /// Goes up with AddLostCount and back down with ResetLostCount;
        /// GameConfiguration.GetLostCountBeforeInterstitial is the matching setting.
        /// </summary>
        int LostCount { get; }
        bool GameOver { get; }
        bool GameEnded { get; }
        /// <summary>
        /// Unlock and usage values are ints, set by the matching SetXActive and SetUsesX methods.
        /// </summary>
        int BonzoUnlocked { get; }
        int BootsUnlocked { get; }
        int DoubleCoinsUnlocked { get; }
        int CoinsMagnetUnlocked { get; }
        int DoubleGoalScoreUnlocked { get; }
        int UsedBoots { get; }
        int UsedDoubleCoins { get; }
        int UsedCoinsMagnet { get; }
        int UsedDoubleGoalScore { get; }

        void SetHighScore(EndOfLevelMessage endOfLevel);
        void PlayedFtuxWilly();
        void PlayedFtuxBonzo();
        void AddLostCount();
        void ResetLostCount();
        void SetGameOver(bool status);
        void SetEndGame(bool status);
        void SetCurrency(EndOfLevelMessage endOfLevel);
        void SetBootsActive(int activateBoots);
        void SetDoubleCoinsActive(int activateDoubleCoins);
        void SetCoinsMagnetActive(int activateCoinMagnet);
        void SetDoubleGoalScoreActive(int activateDoubleGoalScore);
        void SetUsesBoots(int uses);
        void SetUsesDoubleCoins(int uses);
        void SetUsesCoinsMagnet(int uses);
        void SetUsesDoubleGoalScore(int uses);
    }
}
