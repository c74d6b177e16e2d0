/*
 * Keeps the player's progress as PlayerPrefs integers, one key per value. Each getter reads its
 * key on every access and each setter writes it, with nothing cached in the instance. A key never
 * written reads as 0, so a new player starts with no high score, no currency, no lost runs and
 * every flag and count at 0.
 */
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Metagame.Core.Domain.Services;
using UnityEngine;

namespace Garvotor.Seagulls.Metagame.Core.Infrastructure
{
    /// <summary>
    /// Saved progress in PlayerPrefs, so every instance reads the others' writes and progress
    /// outlasts a restart. GameOver and GameEnded belong to the run and start false in each
    /// instance.
    /// </summary>
    public class UnityGameSession : GameSession
    {
        /// <summary>
        /// The key names identify the stored data. Renaming one makes the value saved under the old
        /// name unreadable, so it reads back as 0.
        /// </summary>
        private const string HighScoreKey = "HighScore";
        private const string TotalCurrencyKey = "TotalCurrency";
        private const string FtuxWillyKey = "FtuxWilly";
        private const string FtuxBonzoKey = "FtuxBonzo";
        private const string LostCountKey = "LostCount";
        private const string BonzoUnlockedKey = "BonzoUnlocked";
        private const string BootsUnlockedKey = "BootsUnlocked";
        private const string DoubleCoinsUnlockedKey = "DoubleCoinsUnlocked";
        private const string CoinsMagnetUnlockedKey = "CoinsMagnetUnlocked";
        private const string DoubleGoalScoreUnlockedKey = "DoubleGoalScoreUnlocked";
        private const string UsedBootsKey = "UsedBoots";
        private const string UsedDoubleCoinsKey = "UsedDoubleCoins";
        private const string UsedCoinsMagnetKey = "UsedCoinsMagnet";
        private const string UsedDoubleGoalScoreKey = "UsedDoubleGoalScore";

        public int HighScore => PlayerPrefs.GetInt(HighScoreKey);
        public int TotalCurrency => PlayerPrefs.GetInt(TotalCurrencyKey);
        /// <summary>
        /// FtuxWilly and FtuxBonzo read 1 once the matching Played method has run, and 0 before.
        /// </summary>
        public int FtuxWilly => PlayerPrefs.GetInt(FtuxWillyKey);
        public int FtuxBonzo => PlayerPrefs.GetInt(FtuxBonzoKey);
        /// <summary>
        /// Read fresh from PlayerPrefs each time, so it reflects AddLostCount and ResetLostCount
        /// immediately.
        /// </summary>
        public int LostCount => PlayerPrefs.GetInt(LostCountKey);
        public bool GameOver { get; private set; }
        public bool GameEnded { get; private set; }
        /// <summary>
        /// Each Unlocked value holds whatever int its matching Set...Active call stored; no range
        /// is enforced here.
        /// </summary>
        public int BonzoUnlocked => PlayerPrefs.GetInt(BonzoUnlockedKey);
        public int BootsUnlocked => PlayerPrefs.GetInt(BootsUnlockedKey);
        public int DoubleCoinsUnlocked => PlayerPrefs.GetInt(DoubleCoinsUnlockedKey);
        public int CoinsMagnetUnlocked => PlayerPrefs.GetInt(CoinsMagnetUnlockedKey);
        public int DoubleGoalScoreUnlocked => PlayerPrefs.GetInt(DoubleGoalScoreUnlockedKey);
        /// <summary>
        /// Each Used value holds the count its matching SetUses call last stored.
        /// </summary>
        public int UsedBoots => PlayerPrefs.GetInt(UsedBootsKey);
        public int UsedDoubleCoins => PlayerPrefs.GetInt(UsedDoubleCoinsKey);
        public int UsedCoinsMagnet => PlayerPrefs.GetInt(UsedCoinsMagnetKey);
        public int UsedDoubleGoalScore => PlayerPrefs.GetInt(UsedDoubleGoalScoreKey);

        /// <summary>
        /// The message's HighScore is already the larger of the run's score and the saved one.
        /// </summary>
        public void SetHighScore(EndOfLevelMessage endOfLevel)
        {
            // Written as given, with no comparison against the saved value.
            PlayerPrefs.SetInt(HighScoreKey, endOfLevel.HighScore);
        }

        public void PlayedFtuxWilly()
        {
            PlayerPrefs.SetInt(FtuxWillyKey, 1);
        }

        public void PlayedFtuxBonzo()
        {
            PlayerPrefs.SetInt(FtuxBonzoKey, 1);
        }

        public void AddLostCount()
        {
            // A read followed by a write: with LostCount at 2, this stores 3.
            PlayerPrefs.SetInt(LostCountKey, LostCount + 1);
        }

        public void ResetLostCount()
        {
            // Writes 0 instead of deleting the key; either way it reads back as 0.
            PlayerPrefs.SetInt(LostCountKey, 0);
        }

        public void SetGameOver(bool status)
        {
            GameOver = status;
        }

        public void SetEndGame(bool status)
        {
            GameEnded = status;
        }

        /// <summary>
        /// Adds the coins of the run to the saved total.
        /// </summary>
        public void SetCurrency(EndOfLevelMessage endOfLevel)
        {
            // For example, a saved 120 plus a run that earned 30 coins stores 150.
            SetCurrency(TotalCurrency + endOfLevel.TotalCurrency);
        }

        /// <summary>
        /// Replaces the saved total; the shop passes the balance left after a purchase.
        /// </summary>
        public void SetCurrency(int currency)
        {
            // No floor or check is applied; a negative value is stored as given.
            PlayerPrefs.SetInt(TotalCurrencyKey, currency);
        }

        public void SetBonzoActive(int activateBonzo)
        {
            // The int is stored as given, so passing 0 returns it to the value of a never-written
            // key.
            PlayerPrefs.SetInt(BonzoUnlockedKey, activateBonzo);
        }

        public void SetBootsActive(int activateBoots)
        {
            PlayerPrefs.SetInt(BootsUnlockedKey, activateBoots);
        }

        public void SetDoubleCoinsActive(int activateDoubleCoins)
        {
            PlayerPrefs.SetInt(DoubleCoinsUnlockedKey, activateDoubleCoins);
        }

        public void SetCoinsMagnetActive(int activateCoinMagnet)
        {
            PlayerPrefs.SetInt(CoinsMagnetUnlockedKey, activateCoinMagnet);
        }

        public void SetDoubleGoalScoreActive(int activateDoubleGoalScore)
        {
            PlayerPrefs.SetInt(DoubleGoalScoreUnlockedKey, activateDoubleGoalScore);
        }

        public void SetUsesBoots(int uses)
        {
            // The given uses become the new count; nothing is added to the old one.
            PlayerPrefs.SetInt(UsedBootsKey, uses);
        }

        public void SetUsesDoubleCoins(int uses)
        {
            PlayerPrefs.SetInt(UsedDoubleCoinsKey, uses);
        }

        public void SetUsesCoinsMagnet(int uses)
        {
            PlayerPrefs.SetInt(UsedCoinsMagnetKey, uses);
        }

        public void SetUsesDoubleGoalScore(int uses)
        {
            PlayerPrefs.SetInt(UsedDoubleGoalScoreKey, uses);
        }
    }
}
