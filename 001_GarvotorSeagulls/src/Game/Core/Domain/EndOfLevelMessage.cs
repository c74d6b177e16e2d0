/*
 * Immutable end-of-run summary. Create fills in the run figures with no high score, and
 * CheckHighScore returns a copy that also records the high score and whether this run beat it.
 */
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;
using System;

namespace Garvotor.Seagulls.Game.Core.Domain
{
    public struct EndOfLevelMessage
    {
        private EndOfLevelMessage(string chunkName, int totalCurrency, int score, float runTime, float distance)
        {
            ChunkName = chunkName;
            TotalCurrency = totalCurrency;
            Score = score;
            RunTime = runTime;
            Distance = distance;
            HighScore = 0;
            HighScoreBeaten = false;
        }

        /// <summary>
        /// Copies every run field, so only the high-score pair differs from the source message.
        /// </summary>
        private EndOfLevelMessage(EndOfLevelMessage endOfLevel, int highScore, bool highScoreBeaten)
        {
            ChunkName = endOfLevel.ChunkName;
            TotalCurrency = endOfLevel.TotalCurrency;
            Score = endOfLevel.Score;
            RunTime = endOfLevel.RunTime;
            Distance = endOfLevel.Distance;
            HighScore = highScore;
            HighScoreBeaten = highScoreBeaten;
        }

        public string ChunkName { get; }
        public int Score { get; }
        public int TotalCurrency { get; }
        public float RunTime { get; }
        public float Distance { get; }
        public int HighScore { get; }
        public bool HighScoreBeaten { get; }

        public static EndOfLevelMessage Create(string chunkName, int totalCurrency, int score, float runTime, float distance)
        {
            return new EndOfLevelMessage(chunkName, totalCurrency, score, runTime, distance);
        }

        public EndOfLevelMessage CheckHighScore(int sessionHighScore)
        {
            // Beaten is strict: score 120 against 100 gives HighScore 120 and true, while 100
            // against 100 gives 100 and false.
            return new EndOfLevelMessage(this, Math.Max(Score, sessionHighScore), Score > sessionHighScore);
        }
    }
}
