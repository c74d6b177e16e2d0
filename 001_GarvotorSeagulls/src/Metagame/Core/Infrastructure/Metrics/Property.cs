/*
 * Metric property keys as string constants, compiled into callers like any const.
 */
namespace Garvotor.Seagulls.Metagame.Core.Infrastructure.Metrics
{
    public static class Property
    {
        public const string UserId = "userId";
        public const string NewHighScore = "new_max_score";
        public const string ChunkLost = "chunk_lost";
        public const string RunTime = "run_time";
        public const string GoalType = "goal_type";
        public const string TotalCurrency = "gmp_currency";
        public const string Score = "gmp_score";
        public const string Ad = "ad_type";
        public const string AverageFps = "average_fps";
        public const string LowestFps = "lowest_fps";
        /// <summary>
        /// BonzoCurrency has the same value as TotalCurrency, gmp_currency, and BonzoRunTime the
        /// same as RunTime, run_time. Bonzo-mode data therefore goes out under the same keys as
        /// regular runs.
        /// </summary>
        public const string BonzoCurrency = "gmp_currency";
        public const string BonzoRunTime = "run_time";
        public const string BonzoEndCause = "end_cause";
    }
}
