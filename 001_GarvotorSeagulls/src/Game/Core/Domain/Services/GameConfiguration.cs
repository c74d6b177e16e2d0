/*
 * Read-only tuning values for a run: lane count, chunk and destroy distances, level speed and how
 * it grows, raycast lengths and spacings, jump, gravity and roll physics, swipe thresholds, goals,
 * difficulty sets, ad pacing, Bonzo mode and power-up timings, and shop prices and usage counts.
 * Only getters are declared, so every value comes from whatever implementation supplies it, such
 * as the one GameConfigurationService.Pull emits.
 */
using System.Collections.Generic;
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;

namespace Garvotor.Seagulls.Game.Core.Domain.Services
{
    public interface GameConfiguration
    {
        int GetLaneCount { get; }
        float GetPieceDestroyDistance { get; }
        float GetChunkDistance { get; }
        float GetInitialLevelSpeed { get; }
        float GetSpeedIncrement { get; }
        float GetIncreaseSpeedDistance { get; }
        float GetFrontalRayLength { get; }
        float GetSidewaysRayLength { get; }
        /// <summary>
        /// A multiplier named for Bonzo that scales a ray length.
        /// </summary>
        float GetBonzoRayLenghtMultiplier { get; }
        float GetDownwardsRayLength { get; }
        float GetFrontRaySeparation { get; }
        float GetSidewaysRaySeparation { get; }
        float GetDownwardsRaySeparation { get; }
        float GetSidewaysMovementFactor { get; }
        float GetLevelMaxSpeed { get; }
        float GetPlayerMovementBounds { get; }
        float GetInitialPosition { get; }
        float GetJumpSpeed { get; }
        float GetGravity { get; }
        float GetCancelJumpAcceleration { get; }
        float GetCancelRollAcceleration { get; }
        float GetRollSpeed { get; }
        float GetStandUpAcceleration { get; }
        float GetLaneMovementTime { get; }
        float GetLaneWidth { get; }
        float GetMinimumSwipeVerticalScreenPercentaje { get; }
        float GetMinimumSwipeHorizontalScreenPercentage { get; }
        float GetMaxDeltaX { get; }
        float GetKeyboardHorizontalMovement { get; }
        /// <summary>
        /// The Features enum also has a LocalConfiguration entry.
        /// </summary>
        bool IsLocal { get; }
        /// <summary>
        /// These two int arrays have no length relation enforced here; code that pairs them by
        /// index must keep them aligned.
        /// </summary>
        int[] GetGoalsIncrement { get; }
        int[] GetGoalsInitialValues { get; }
        int GetGoalCompletedBonus { get; }
        float GetMinimumVerticalSwipeAngle { get; }
        /// <summary>
        /// Returned as a List, so callers get a collection they can change.
        /// </summary>
        List<GameDifficultySet> GetGameDifficultySettings { get; }
        /// <summary>
        /// GameSession tracks LostCount through AddLostCount and ResetLostCount; this is the
        /// matching setting.
        /// </summary>
        int GetLostCountBeforeInterstitial { get; }
        float GetBonzoModeSpeed { get; }
        int GetBonzoModeTime { get; }
        float GetBonzoPickUpColdDown { get; }
        float GetBootsJumpSpeed { get; }
        float GetBootsTime { get; }
        float GetMagnetTime { get; }
        float GetMagnetZThreshold { get; }
        float GetMagnetSpeed { get; }
        float GetDoubleGoalScoreTime { get; }
        float GetDoubleCoinsTime { get; }
        float GetMovingObstaclesSpeed { get; }
        float GetModeChangeDelay { get; }
        /// <summary>
        /// Prices and usage counts follow, one of each for every power-up, plus the Bonzo unlock
        /// price.
        /// </summary>
        int GetBonzoUnlockPrice { get; }
        int GetBootsUsages { get; }
        int GetDoubleCoinsUsages { get; }
        int GetDoubleGoalScoreUsages { get; }
        int GetCoinsMagnetUsages { get; }
        int GetBootsPrice { get; }
        int GetDoubleCoinsPrice { get; }
        int GetDoubleGoalScorePrice { get; }
        int GetCoinsMagnetPrice { get; }
    }
}
