/*
 * Holds the serialized tuning values for a run and exposes each one read-only through a
 * GameConfiguration getter. A small static helper builds the default difficulty schedule. Several
 * values only make sense together: ray lengths and separations against the runner's height and the
 * floor, speeds against their increment and cap, and lane width against the movement bound.
 * UnityMetagameInfrastructure passes the asset itself on as the configuration and hands its key to
 * metrics.
 */
using System.Collections.Generic;
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;
using Garvotor.Seagulls.Game.Core.Domain.Services;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Core.Infrastructure
{
    /// <summary>
    /// The tuning asset. The field values below are the data the asset ships with. They fit a level
    /// whose floor top is at y = 0, with the runner standing at y = 1 in lanes 2.5 apart and chunks
    /// 30 long; speeds are negative because the level moves towards -z.
    /// </summary>
    public class UnityGameConfiguration : ScriptableObject, GameConfiguration
    {
        /// <summary>
        /// UnityMetagameInfrastructure reads this as the first argument of the MetricsService
        /// constructor.
        /// </summary>
        [SerializeField] private string amplitudeKey = "";
        /// <summary>
        /// Three lanes 2.5 wide span 7.5 units. If the middle lane sits at x = 0, the outer lanes
        /// are at ±2.5, which matches playerMovementBounds.
        /// </summary>
        [SerializeField] private int laneCount = 3;
        [SerializeField] private float pieceDestroyDistance = 100f;
        [SerializeField] private float chunkDistance = 30f;
        /// <summary>
        /// Speeds are negative, so a faster level is a more negative number: an increment of -1
        /// speeds it up, and -18 is the fastest. If one increment is applied per
        /// increaseSpeedDistance covered, going from -10 to -18 takes 8 steps, or 8 × 150 = 1200
        /// units.
        /// </summary>
        [SerializeField] private float initialLevelSpeed = -10f;
        [SerializeField] private float speedIncrement = -1f;
        [SerializeField] private float increaseSpeedDistance = 150f;
        /// <summary>
        /// These feed UnityCollisions, whose frontal rays start at the player's height and 0.4
        /// above and below it. For a runner at y = 1 that gives y = 0.6, 1 and 1.4, each ray
        /// reaching 1 unit forward.
        /// </summary>
        [SerializeField] private float frontalRayLength = 1f;
        [SerializeField] private float sidewaysRayLength = 2.5f;
        [SerializeField] private float bonzoRayLenghtMultiplier = 1f;
        /// <summary>
        /// A downward ray from y = 1 with length 1.2 reaches y = -0.2, which is 0.2 past the floor
        /// top. Its three origins sit at z offsets 0, +0.3 and -0.3.
        /// </summary>
        [SerializeField] private float downwardsRayLength = 1.2f;
        [SerializeField] private float frontRaySeparation = 0.4f;
        [SerializeField] private float sidewaysRaySeparation = 0.5f;
        [SerializeField] private float downwardsRaySeparation = 0.3f;
        [SerializeField] private float sidewaysMovementFactor = 12f;
        [SerializeField] private float levelMaxSpeed = -18f;
        [SerializeField] private float playerMovementBounds = 2.5f;
        [SerializeField] private float initialPosition = 1f;
        /// <summary>
        /// If the jump is plain ballistic, a launch at 12 against gravity 30 peaks at 12² / (2 ×
        /// 30) = 2.4 units after 0.4 s and takes 0.8 s in all. The boots speed of 16 gives about
        /// 4.27 units and 1.07 s.
        /// </summary>
        [SerializeField] private float jumpSpeed = 12f;
        [SerializeField] private float gravity = 30f;
        [SerializeField] private float cancelJumpAcceleration = 60f;
        [SerializeField] private float cancelRollAcceleration = 30f;
        [SerializeField] private float rollSpeed = 3f;
        [SerializeField] private float standUpAcceleration = 10f;
        /// <summary>
        /// Crossing one 2.5-wide lane in 0.15 s averages about 16.7 units per second.
        /// </summary>
        [SerializeField] private float laneMovementTime = 0.15f;
        [SerializeField] private float laneWidth = 2.5f;
        [SerializeField] private float minimumSwipeVerticalScreenPercentaje = 5f;
        [SerializeField] private float minimumSwipeHorizontalScreenPercentage = 5f;
        [SerializeField] private float maxDeltaX = 0.8f;
        [SerializeField] private float keyboardHorizontalMovement = 1f;
        [SerializeField] private bool isLocal = true;
        /// <summary>
        /// Both goal arrays hold three entries, and nothing here enforces that, so keep their
        /// lengths in step when editing either one.
        /// </summary>
        [SerializeField] private int[] goalsIncrement = new[] { 200, 10, 2 };
        [SerializeField] private int[] goalsInitialValues = new[] { 200, 10, 2 };
        [SerializeField] private int goalCompletedBonus = 100;
        [SerializeField] private float minimumVerticalSwipeAngle = 45f;
        /// <summary>
        /// There are four sets in order, with Duration values 30, 60, 90 and 0. Within each set the
        /// weights sum to 100, for example Easy 20 + Medium 50 + Hard 30 in the third, so each
        /// weight is also its percentage of the set's total.
        /// </summary>
        [SerializeField] private List<GameDifficultySet> gameDifficultySettings = new List<GameDifficultySet>
        {
            DifficultySet(30f, new WeightedDifficulty(ChunkDifficulty.Easy, 100)),
            DifficultySet(60f, new WeightedDifficulty(ChunkDifficulty.Easy, 50), new WeightedDifficulty(ChunkDifficulty.Medium, 50)),
            DifficultySet(90f, new WeightedDifficulty(ChunkDifficulty.Easy, 20), new WeightedDifficulty(ChunkDifficulty.Medium, 50),
                new WeightedDifficulty(ChunkDifficulty.Hard, 30)),
            DifficultySet(0f, new WeightedDifficulty(ChunkDifficulty.Medium, 40), new WeightedDifficulty(ChunkDifficulty.Hard, 60))
        };
        [SerializeField] private int lostCountBeforeInterstitial = 3;
        /// <summary>
        /// This lies between the initial -10 and the cap of -18.
        /// </summary>
        [SerializeField] private float bonzoModeSpeed = -14f;
        [SerializeField] private int bonzoModeTime = 10;
        [SerializeField] private float bonzoPickUpColdDown = 10f;
        [SerializeField] private float bootsJumpSpeed = 16f;
        [SerializeField] private float bootsTime = 10f;
        [SerializeField] private float magnetTime = 10f;
        [SerializeField] private float magnetZThreshold = 10f;
        [SerializeField] private float magnetSpeed = 0.2f;
        [SerializeField] private float doubleGoalScoreTime = 15f;
        [SerializeField] private float doubleCoinsTime = 15f;
        [SerializeField] private float movingObstaclesSpeed = 2f;
        [SerializeField] private float modeChangeDelay = 1f;
        [SerializeField] private int bonzoUnlockPrice = 500;
        /// <summary>
        /// ShopItemProvider lowers a session's remaining uses by one per call and locks the
        /// power-up once they reach zero.
        /// </summary>
        [SerializeField] private int bootsUsages = 3;
        [SerializeField] private int doubleCoinsUsages = 3;
        [SerializeField] private int doubleGoalScoreUsages = 3;
        [SerializeField] private int coinsMagnetUsages = 3;
        [SerializeField] private int bootsPrice = 100;
        [SerializeField] private int doubleCoinsPrice = 150;
        [SerializeField] private int doubleGoalScorePrice = 150;
        [SerializeField] private int coinsMagnetPrice = 100;

        /// <summary>
        /// Each getter returns its field as loaded. The goal arrays and the difficulty list come
        /// back as the same objects, so a caller that changes them changes what every other reader
        /// of this asset sees.
        /// </summary>
        public string AmplitudeKey => amplitudeKey;
        public int GetLaneCount => laneCount;
        public float GetPieceDestroyDistance => pieceDestroyDistance;
        public float GetChunkDistance => chunkDistance;
        public float GetInitialLevelSpeed => initialLevelSpeed;
        public float GetSpeedIncrement => speedIncrement;
        public float GetIncreaseSpeedDistance => increaseSpeedDistance;
        public float GetFrontalRayLength => frontalRayLength;
        public float GetSidewaysRayLength => sidewaysRayLength;
        public float GetBonzoRayLenghtMultiplier => bonzoRayLenghtMultiplier;
        public float GetDownwardsRayLength => downwardsRayLength;
        public float GetFrontRaySeparation => frontRaySeparation;
        public float GetSidewaysRaySeparation => sidewaysRaySeparation;
        public float GetDownwardsRaySeparation => downwardsRaySeparation;
        public float GetSidewaysMovementFactor => sidewaysMovementFactor;
        public float GetLevelMaxSpeed => levelMaxSpeed;
        public float GetPlayerMovementBounds => playerMovementBounds;
        public float GetInitialPosition => initialPosition;
        public float GetJumpSpeed => jumpSpeed;
        public float GetGravity => gravity;
        public float GetCancelJumpAcceleration => cancelJumpAcceleration;
        public float GetCancelRollAcceleration => cancelRollAcceleration;
        public float GetRollSpeed => rollSpeed;
        public float GetStandUpAcceleration => standUpAcceleration;
        public float GetLaneMovementTime => laneMovementTime;
        public float GetLaneWidth => laneWidth;
        public float GetMinimumSwipeVerticalScreenPercentaje => minimumSwipeVerticalScreenPercentaje;
        public float GetMinimumSwipeHorizontalScreenPercentage => minimumSwipeHorizontalScreenPercentage;
        public float GetMaxDeltaX => maxDeltaX;
        public float GetKeyboardHorizontalMovement => keyboardHorizontalMovement;
        public bool IsLocal => isLocal;
        public int[] GetGoalsIncrement => goalsIncrement;
        public int[] GetGoalsInitialValues => goalsInitialValues;
        public int GetGoalCompletedBonus => goalCompletedBonus;
        public float GetMinimumVerticalSwipeAngle => minimumVerticalSwipeAngle;
        public List<GameDifficultySet> GetGameDifficultySettings => gameDifficultySettings;
        public int GetLostCountBeforeInterstitial => lostCountBeforeInterstitial;
        public float GetBonzoModeSpeed => bonzoModeSpeed;
        public int GetBonzoModeTime => bonzoModeTime;
        public float GetBonzoPickUpColdDown => bonzoPickUpColdDown;
        public float GetBootsJumpSpeed => bootsJumpSpeed;
        public float GetBootsTime => bootsTime;
        public float GetMagnetTime => magnetTime;
        public float GetMagnetZThreshold => magnetZThreshold;
        public float GetMagnetSpeed => magnetSpeed;
        public float GetDoubleGoalScoreTime => doubleGoalScoreTime;
        public float GetDoubleCoinsTime => doubleCoinsTime;
        public float GetMovingObstaclesSpeed => movingObstaclesSpeed;
        public float GetModeChangeDelay => modeChangeDelay;
        public int GetBonzoUnlockPrice => bonzoUnlockPrice;
        public int GetBootsUsages => bootsUsages;
        public int GetDoubleCoinsUsages => doubleCoinsUsages;
        public int GetDoubleGoalScoreUsages => doubleGoalScoreUsages;
        public int GetCoinsMagnetUsages => coinsMagnetUsages;
        public int GetBootsPrice => bootsPrice;
        public int GetDoubleCoinsPrice => doubleCoinsPrice;
        public int GetDoubleGoalScorePrice => doubleGoalScorePrice;
        public int GetCoinsMagnetPrice => coinsMagnetPrice;

        /// <summary>
        /// The same prices under the names the shop reads.
        /// </summary>
        public int BonzoUnlockPrice => bonzoUnlockPrice;
        public int CoinsMagnetPrice => coinsMagnetPrice;
        public int DoubleGoalScorePrice => doubleGoalScorePrice;

        /// <summary>
        /// The params array is copied into a new list, so each set owns its own list.
        /// </summary>
        private static GameDifficultySet DifficultySet(float duration, params WeightedDifficulty[] difficulties)
        {
            return new GameDifficultySet { Duration = duration, Difficulties = new List<WeightedDifficulty>(difficulties) };
        }
    }
}
