/*
 * Gathers the game core's observable streams, plus the frontal movement object, into one read-only
 * set for subscribers. Most properties pass a given stream through unchanged. Three are built
 * here: sideways movement merges Willy's and Bonzo's, Bonzo mode begin filters mode changes, and
 * the Bonzo first-time event takes the first BonzoMode from the previous-mode stream.
 */
using System;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.Goals;
using Garvotor.Seagulls.Game.Core.Domain.Movement;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using Garvotor.Seagulls.Game.Delivery.View.SoundEffects;
using UniRx;

namespace Garvotor.Seagulls.Game.Core
{
    public class DomainEvents
    {
        /// <summary>
        /// Takes both gameModes and previousGameMode: the first feeds OnGameModeChanged and
        /// OnBonzoModeBegin, and the second feeds only OnBonzoModeFtux. The two sideways sources
        /// have no properties of their own.
        /// </summary>
        public DomainEvents(IObservable<MovementState> onMovementChanged, IObservable<int> onCoinsUpdated,
                            IObservable<SfxEvents> onSfx, IObservable<BgmEvents> onBgm,
                            IObservable<BgmEvents> onStopBgm,
                            IObservable<int> onScoreUpdated, IObservable<Unit> onHighscoreBeaten,
                            IObservable<Unit> onGoalCompleted, IObservable<GoalMessage> onGoalUpdated,
                            IObservable<EndOfLevelMessage> onRunEnded, IObservable<EndOfModeBonzoMessage> onBonzoModeEnded,
                            IObservable<Unit> onOnbordingEnded,
                            IObservable<bool> pauses, IObservable<float> pausableTime,
                            IObservable<float> frontalPlayerMovement, IObservable<float> willySidewaysMovement,
                            IObservable<float> verticalPlayerMovement, IObservable<float> bonzoSidewaysMovement,
                            IObservable<SpeedIncreasedMessage> onSpeedIncreased,
                            IObservable<GameMode> gameModes,
                            IObservable<GameMode> previousGameMode, IObservable<GameMode> onChangeModeReady,
                            IObservable<float> bonzoUpdateTimer,
                            IObservable<PowerUp> onPowerUpBegin,
                            IObservable<PowerUp> onPowerUpEnd,
                            IObservable<PowerUp> onPowerupPause,
                            IObservable<PowerUp> onPowerUpResume,
                            FrontalMovement frontalMovement,
                            IObservable<float> countDownTime,
                            IObservable<Unit> onWillyDead)
        {
            // Streams are stored as given; nothing here subscribes to, shares or replays them, so
            // each subscriber to a cold source gets its own subscription.
            OnMovementChanged = onMovementChanged;
            OnCoinsUpdated = onCoinsUpdated;
            OnSfx = onSfx;
            OnBgm = onBgm;
            OnStopBgm = onStopBgm;
            OnScoreUpdated = onScoreUpdated;
            OnHighscoreBeaten = onHighscoreBeaten;
            OnGoalCompleted = onGoalCompleted;
            OnGoalUpdated = onGoalUpdated;
            OnRunEnded = onRunEnded;
            OnBonzoModeEnded = onBonzoModeEnded;
            OnOnbordingEnded = onOnbordingEnded;
            Pauses = pauses;
            PausableTime = pausableTime;
            FrontalPlayerMovement = frontalPlayerMovement;
            // Merge forwards each value from either source as it arrives, with nothing to mark
            // which character it came from.
            SidewaysMovement = willySidewaysMovement.Merge(bonzoSidewaysMovement);
            VerticalPlayerMovement = verticalPlayerMovement;
            OnSpeedIncreased = onSpeedIncreased;
            OnGameModeChanged = gameModes;
            OnChangeModeReady = onChangeModeReady;
            BonzoModeUpdater = bonzoUpdateTimer;
            // Emits on every switch into BonzoMode, not just the first; OnBonzoModeFtux covers the
            // first-time case.
            OnBonzoModeBegin = gameModes.Where(x => x == GameMode.BonzoMode);
            // First completes after the first BonzoMode seen on the previous-mode stream, so
            // subscribers get at most one value; it errors if that stream completes without one.
            OnBonzoModeFtux = previousGameMode.First(x => x == GameMode.BonzoMode);
            // Kept as the object itself rather than a stream, so holders can call Stop and Resume
            // on it directly.
            FrontalMovement = frontalMovement;
            CountDownTime = countDownTime;
            // The power-up lifecycle is split into begin, end, pause and resume streams, each
            // carrying the PowerUp instance involved.
            OnPowerUpBegin = onPowerUpBegin;
            OnPowerUpEnd = onPowerUpEnd;
            OnPowerUpPause = onPowerupPause;
            OnPowerUpResume = onPowerUpResume;
            OnWillyDead = onWillyDead;
        }

        public IObservable<MovementState> OnMovementChanged { get; }
        public IObservable<int> OnCoinsUpdated { get; }
        public IObservable<SfxEvents> OnSfx { get; }
        public IObservable<BgmEvents> OnBgm { get; }
        public IObservable<BgmEvents> OnStopBgm { get; }
        public IObservable<int> OnScoreUpdated { get; }
        public IObservable<Unit> OnHighscoreBeaten { get; }
        public IObservable<Unit> OnGoalCompleted { get; }
        public IObservable<GoalMessage> OnGoalUpdated { get; }
        public IObservable<EndOfLevelMessage> OnRunEnded { get; }
        public IObservable<Unit> OnOnbordingEnded { get; }
        public IObservable<bool> Pauses { get; }
        public IObservable<float> PausableTime { get; }
        public IObservable<float> FrontalPlayerMovement { get; }
        public IObservable<float> SidewaysMovement { get; }
        public IObservable<float> VerticalPlayerMovement { get; }
        public IObservable<float> BonzoModeUpdater { get; }
        public IObservable<SpeedIncreasedMessage> OnSpeedIncreased { get; }
        public IObservable<GameMode> OnGameModeChanged { get; }
        public IObservable<GameMode> OnChangeModeReady { get; }
        public IObservable<GameMode> OnBonzoModeBegin { get; }
        public IObservable<GameMode> OnBonzoModeFtux { get; }
        public IObservable<float> CountDownTime { get; }
        public IObservable<EndOfModeBonzoMessage> OnBonzoModeEnded { get; }
        public IObservable<PowerUp> OnPowerUpBegin { get; }
        public IObservable<PowerUp> OnPowerUpEnd { get; }
        public IObservable<PowerUp> OnPowerUpPause { get; }
        public IObservable<PowerUp> OnPowerUpResume { get; }
        public FrontalMovement FrontalMovement { get; }
        public IObservable<Unit> OnWillyDead { get; }
    }
}
