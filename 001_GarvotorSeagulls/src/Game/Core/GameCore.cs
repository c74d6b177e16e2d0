/*
 * Builds and wires every domain object of one game run, and exposes them as a DomainActions set
 * and a DomainEvents set. Shared subjects join the two sides: each action receives the subject it
 * pushes into, and the domain objects and events observe those same subjects. Each object is
 * created lazily the first time its property is read and is then cached through Single in the
 * per-instance dictionary. A dependency read inside a Create method is therefore built on demand
 * and shared afterwards. The constructor already forces the timeline, GameModeSwitcher and
 * LaneMovement into existence.
 */
using System;
using System.Collections.Generic;
using Garvotor.Seagulls.Game.Core.Actions;
using Garvotor.Seagulls.Game.Core.Actions.Environment;
using Garvotor.Seagulls.Game.Core.Actions.Modes;
using Garvotor.Seagulls.Game.Core.Actions.Movement;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.Goals;
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;
using Garvotor.Seagulls.Game.Core.Domain.Movement;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using Garvotor.Seagulls.Game.Core.Domain.Services;
using Garvotor.Seagulls.Game.Delivery.View.SoundEffects;
using Garvotor.Seagulls.Generic;
using Garvotor.Seagulls.Metagame.Core;
using UniRx;

namespace Garvotor.Seagulls.Game.Core
{
    public class GameCore
    {
        private const int PlayerId = 0;

        private readonly GameServices services;
        private readonly MetagameServices metagameServices;

        /// <summary>
        /// Integer coin pickups, passed to CoinPickUpAction and observed by the running coin total,
        /// GoalsTracker and EndOfBonzoMode.
        /// </summary>
        private readonly ISubject<int> onCoinsPickedUp = new Subject<int>();
        /// <summary>
        /// Pause flags shared by PauseAction, CountDown and the pausable Timeline, and also exposed
        /// directly in DomainEvents.
        /// </summary>
        private readonly ISubject<bool> pauses = new Subject<bool>();
        private readonly ISubject<MovementState> onMovementChanged = new Subject<MovementState>();
        private readonly ISubject<SfxEvents> onSfx = new Subject<SfxEvents>();
        private readonly ISubject<BgmEvents> onBgm = new Subject<BgmEvents>();
        private readonly ISubject<BgmEvents> onStopBgm = new Subject<BgmEvents>();
        private readonly ISubject<GameModeEvents> bonzoEvents = new Subject<GameModeEvents>();
        /// <summary>
        /// The jump, roll and both lane actions feed this one stream, which WillyStateMachine
        /// reads.
        /// </summary>
        private readonly ISubject<WillyInput> playerInput = new Subject<WillyInput>();
        private readonly ISubject<float> sidewaysDelta = new Subject<float>();
        private readonly ISubject<Unit> onBumpIntoObstacle = new Subject<Unit>();
        private readonly ISubject<Unit> onResumeGamePlay = new Subject<Unit>();
        /// <summary>
        /// The accept and reject actions push into this same subject, and EndOfLevel observes it.
        /// </summary>
        private readonly ISubject<bool> secondChance = new Subject<bool>();
        /// <summary>
        /// ReviveAction pushes here, and both WillyStateMachine and ChunkGenerator receive it.
        /// </summary>
        private readonly ISubject<Unit> onRevive = new Subject<Unit>();

        private readonly GameConfiguration configuration;
        private readonly GameDifficultyService gameDifficultyService;

        public GameCore(GameServices services, MetagameServices metagameServices)
        {
            this.services = services;
            this.metagameServices = metagameServices;

            // Must be assigned before any Create method runs, because they read configuration and
            // the lines below already trigger some of them.
            configuration = metagameServices.Configuration;

            // Reading Timeline here creates the pausable timeline, so services must already be
            // assigned above.
            gameDifficultyService =
                new GameDifficultyService(Timeline, configuration.GetGameDifficultySettings);

            // Touching GameModeSwitcher and LaneMovement here creates both eagerly; each WillyMode
            // emission then resets lane movement.
            GameModeSwitcher.GameModes.Where(
                    mode => mode == GameMode.WillyMode)
                .Subscribe(_ => LaneMovement.Reset());
        }

        /// <summary>
        /// Cached, so every read returns the same actions wired to the same subjects.
        /// </summary>
        public DomainActions DomainActions => Single(CreateDomainActions);

        public DomainEvents DomainEvents => Single(CreateDomainEvents);

        /// <summary>
        /// Reading the properties below builds most of the object graph on first access; the
        /// argument order must match the DomainEvents constructor.
        /// </summary>
        private DomainEvents CreateDomainEvents()
        {
            return new DomainEvents(
                onMovementChanged,
                OnCoinsUpdated,
                onSfx,
                onBgm,
                onStopBgm,
                Score.OnUpdated,
                Score.OnHighScoreBeaten,
                GoalsTracker.OnGoalCompleted,
                GoalsTracker.OnGoalUpdated,
                EndOfRun.OnEnded,
                EndOfBonzoMode.OnBonzoModeEnded,
                Onboarding.OnEnded,
                pauses,
                Timeline,
                FrontalMovement.Forward,
                WillyStateMachine.HorizontalMovement,
                WillyStateMachine.VerticalMovement,
                BonzoStateMachine.Movement,
                FrontalMovement.OnSpeedIncreased,
                GameModeSwitcher.GameModes,
                GameModeSwitcher.PreviousMode,
                GameModeSwitcher.ChangeModeReady,
                GameModeSwitcher.BonzoTimer,
                PowerUps.BeginPowerup,
                PowerUps.EndPowerup,
                PowerUps.PausePowerup,
                PowerUps.ResumePowerup,
                FrontalMovement,
                CountDown.CountDownTime,
                WillyStateMachine.OnDeath);
        }

        /// <summary>
        /// Each action gets only the subject or object it drives; the two MoveToLaneAction entries
        /// differ only in direction and share playerInput.
        /// </summary>
        private DomainActions CreateDomainActions()
        {
            return new DomainActions(
                new PauseAction(pauses),
                new UnpauseAction(CountDown),
                new JumpAction(playerInput),
                new RollAction(playerInput),
                new GroundAction(VerticalMovement),
                new UngroundAction(VerticalMovement),
                new MoveSidewaysAction(sidewaysDelta),
                new MoveToLaneAction(WillyInput.MoveLeft, playerInput),
                new MoveToLaneAction(WillyInput.MoveRight, playerInput),
                new CoinPickUpAction(services.GetCoinPickUps, onCoinsPickedUp, PowerUps, onSfx),
                new StartGameCoreAction(GoalsTracker, InitializeChunks, GameModeSwitcher, onBgm, onStopBgm),
                new BumpIntoObstacleAction(onBumpIntoObstacle),
                new SwitchToBonzoModeAction(bonzoEvents, GameModeSwitcher),
                new SwitchToWillyModeAction(GameModeSwitcher),
                new PowerUpAction(
                    PowerUps,
                    services.GetPowerUpPickUps,
                    configuration.GetMagnetTime,
                    configuration.GetBootsTime,
                    configuration.GetDoubleCoinsTime,
                    configuration.GetDoubleGoalScoreTime,
                    onSfx
                ),
                new CountDownAction(onResumeGamePlay),
                new AcceptSecondChanceAction(secondChance),
                new RejectSecondChanceAction(secondChance),
                new ReviveAction(onRevive)
            );
        }

        /// <summary>
        /// Passed to StartGameCoreAction as a delegate, so ChunkGenerator, and ChunkFactory with
        /// it, are only built when this runs.
        /// </summary>
        private void InitializeChunks()
        {
            ChunkGenerator.GenerateChunks();
        }

        /// <summary>
        /// Not cached through Single: each read calls Coins.AccumulateCoins again, here for
        /// DomainEvents, Score and EndOfLevel.
        /// </summary>
        private IObservable<int> OnCoinsUpdated => Coins.AccumulateCoins(onCoinsPickedUp);

        private WillyStateMachine WillyStateMachine => Single(CreateWillyStateMachine);

        private BonzoStateMachine BonzoStateMachine => Single(CreateBonzoStateMachine);

        private JumpOverObstacleTracker JumpOverObstacleTracker => Single(CreateJumpOverObstacleTracker);

        private Score Score => Single(CreateScore);

        private EndOfLevel EndOfRun => Single(CreateEndOfLevel);

        private EndOfBonzoMode EndOfBonzoMode => Single(CreateEndOfModeBonzo);

        private IObservable<float> Timeline => Single(CreateTimeline);

        private CountDown CountDown => Single(CreateCountDown);

        private FrontalMovement FrontalMovement => Single(CreateFrontalMovement);

        private VerticalMovement VerticalMovement => Single(CreateVerticalMovement);

        private GoalsTracker GoalsTracker => Single(CreateGoalsTracker);

        private LaneMovement LaneMovement => Single(CreateLaneMovement);

        private Onboarding Onboarding => Single(CreateOnboarding);

        private GoalsScore GoalsScore => Single(CreateGoalsScore);

        private SidewaysMovement SidewaysMovement => Single(CreateSidewaysMovement);

        private ChunkGenerator ChunkGenerator => Single(CreateChunkGenerator);

        private ChunkFactory ChunkFactory => Single(CreateChunkFactory);

        private GameModeSwitcher GameModeSwitcher => Single(CreateGameModeSwitcher);

        private PowerUps PowerUps => Single(CreateWillyPowerUps);

        /// <summary>
        /// Combines the raw service timeline with pauses through PausableTimeline; most domain
        /// objects take this result rather than the raw timeline.
        /// </summary>
        private IObservable<float> CreateTimeline()
        {
            return PausableTimeline.Create(services.GetTimeline, pauses);
        }

        /// <summary>
        /// Takes services.GetTimeline directly, not the pausable Timeline, together with pauses and
        /// the onResumeGamePlay subject that CountDownAction also receives.
        /// </summary>
        private CountDown CreateCountDown()
        {
            return new CountDown(
                services.GetTimeline,
                pauses,
                onResumeGamePlay);
        }

        private JumpOverObstacleTracker CreateJumpOverObstacleTracker()
        {
            return new JumpOverObstacleTracker(
                onMovementChanged,
                Timeline,
                services.GetLandableDetection);
        }

        /// <summary>
        /// Starts in WillyState.Activated and observes mode changes, bumps, input and revives,
        /// together with the three movement objects.
        /// </summary>
        private WillyStateMachine CreateWillyStateMachine()
        {
            return new WillyStateMachine(
                GameModeSwitcher.GameModes,
                onBumpIntoObstacle,
                playerInput,
                onMovementChanged,
                onRevive,
                FrontalMovement,
                LaneMovement,
                VerticalMovement,
                WillyState.Activated
            );
        }

        private BonzoStateMachine CreateBonzoStateMachine()
        {
            return new BonzoStateMachine(SidewaysMovement, GameModeSwitcher.GameModes);
        }

        /// <summary>
        /// Combines FrontalMovement.Forward, coin totals and goal bonus score, starting from the
        /// session's stored HighScore.
        /// </summary>
        private Score CreateScore()
        {
            return new Score(
                FrontalMovement.Forward,
                OnCoinsUpdated,
                GoalsScore.OnGoalCompletedBonusScore,
                services.GetGameSession.HighScore
            );
        }

        private EndOfLevel CreateEndOfLevel()
        {
            return new EndOfLevel(
                WillyStateMachine.OnDeath,
                services.GetChunks,
                OnCoinsUpdated,
                Score.OnUpdated,
                Timeline,
                FrontalMovement.Forward,
                services.GetGameSession,
                secondChance);
        }

        private EndOfBonzoMode CreateEndOfModeBonzo()
        {
            return new EndOfBonzoMode(
                GameModeSwitcher.GameModes,
                Timeline,
                onCoinsPickedUp,
                services.GetChunks,
                configuration.GetBonzoModeTime);
        }

        private Onboarding CreateOnboarding()
        {
            return new Onboarding(FrontalMovement.Forward, services.GetGameSession);
        }

        private FrontalMovement CreateFrontalMovement()
        {
            return new FrontalMovement(
                Timeline,
                GameModeSwitcher.GameModes,
                configuration.GetInitialLevelSpeed,
                configuration.GetSpeedIncrement,
                configuration.GetIncreaseSpeedDistance,
                configuration.GetLevelMaxSpeed,
                configuration.GetBonzoModeSpeed);
        }

        private SidewaysMovement CreateSidewaysMovement()
        {
            // The Where filter turns each switch into BonzoMode into a Unit signal for
            // SidewaysMovement.
            return new SidewaysMovement(
                Timeline,
                sidewaysDelta,
                services.GetSurroundings,
                GameModeSwitcher.GameModes.Where(m => m == GameMode.BonzoMode).AsUnitObservable(),
                configuration.GetPlayerMovementBounds,
                configuration.GetSidewaysMovementFactor,
                configuration.GetMaxDeltaX,
                configuration.GetBonzoRayLenghtMultiplier
            );
        }

        private VerticalMovement CreateVerticalMovement()
        {
            return new VerticalMovement(
                Timeline,
                onMovementChanged,
                onSfx,
                services.GetLandableDetection,
                PowerUps,
                configuration.GetInitialPosition,
                configuration.GetJumpSpeed,
                configuration.GetBootsJumpSpeed,
                configuration.GetGravity,
                configuration.GetCancelJumpAcceleration,
                configuration.GetCancelRollAcceleration,
                configuration.GetRollSpeed,
                configuration.GetStandUpAcceleration
            );
        }

        private LaneMovement CreateLaneMovement()
        {
            return new LaneMovement(
                Timeline,
                onMovementChanged,
                services.GetSurroundings,
                configuration.GetLaneMovementTime,
                configuration.GetLaneCount,
                configuration.GetLaneWidth);
        }


        /// <summary>
        /// Receives DeltaForward increments rather than the absolute Forward value, plus the
        /// obstacle jump counts and Onboarding.FirstTimeEnded.
        /// </summary>
        private GoalsTracker CreateGoalsTracker()
        {
            return new GoalsTracker(
                onCoinsPickedUp,
                FrontalMovement.DeltaForward,
                JumpOverObstacleTracker.ObstaclesJumpedOver,
                services.GetRandom,
                configuration.GetGoalsIncrement,
                configuration.GetGoalsInitialValues,
                Onboarding.FirstTimeEnded
            );
        }

        /// <summary>
        /// Expression-bodied, so every read builds a new factory with its own OutOfBoundsDestroyer;
        /// in practice it is read once, because ChunkFactory is cached.
        /// </summary>
        private CharacterPickUpFactory CharacterPickUpFactory => new CharacterPickUpFactory(
            Ids,
            services.GetCharacterPickUps,
            OutOfBoundsDestroyer,
            Timeline,
            GameModeSwitcher.GameModes,
            configuration.GetBonzoPickUpColdDown,
            MathHelper.RollD100Chance,
            metagameServices.AvailableCharacters);

        /// <summary>
        /// Also rebuilt on every read; the same single read happens through the cached
        /// ChunkFactory.
        /// </summary>
        private PowerUpPickUpFactory PowerUpPickUpFactory => new PowerUpPickUpFactory(
            Ids,
            services.GetPowerUpPickUps,
            OutOfBoundsDestroyer,
            MathHelper.RollD100Chance,
            metagameServices.AvailablePowerUps);

        private GoalsScore CreateGoalsScore()
        {
            return new GoalsScore(
                GoalsTracker.OnGoalUpdated,
                configuration.GetGoalCompletedBonus,
                PowerUps);
        }

        /// <summary>
        /// Also uncached: each factory that reads it gets a separate destroyer, and every one of
        /// them observes the same Forward stream.
        /// </summary>
        private OutOfBoundsDestroyer OutOfBoundsDestroyer => new OutOfBoundsDestroyer(
            FrontalMovement.Forward,
            configuration.GetPieceDestroyDistance
        );

        private ChunkGenerator CreateChunkGenerator()
        {
            return new ChunkGenerator(
                FrontalMovement.DeltaForward,
                ChunkFactory,
                GameModeSwitcher.GameModes,
                services.GetGameSession,
                services.GetCoinPickUps,
                services.GetCharacterPickUps,
                services.GetPowerUpPickUps,
                onRevive
            );
        }

        private ChunkFactory CreateChunkFactory()
        {
            return new ChunkFactory(
                services.GetChunks,
                OutOfBoundsDestroyer,
                configuration.GetChunkDistance,
                gameDifficultyService,
                services.GetCoinPickUps,
                CharacterPickUpFactory,
                PowerUpPickUpFactory,
                Ids
            );
        }

        /// <summary>
        /// Receives the timeline and obstacle bumps together with the configured Bonzo mode
        /// duration and mode change delay.
        /// </summary>
        private GameModeSwitcher CreateGameModeSwitcher()
        {
            return new GameModeSwitcher(
                Timeline,
                onBumpIntoObstacle,
                configuration.GetBonzoModeTime,
                configuration.GetModeChangeDelay
            );
        }

        /// <summary>
        /// This one cached PowerUps is shared by the coin and power-up actions, VerticalMovement
        /// and GoalsScore.
        /// </summary>
        private PowerUps CreateWillyPowerUps()
        {
            return new PowerUps(Timeline, GameModeSwitcher.GameModes);
        }

        /// <summary>
        /// Static, so every GameCore uses the same Ids instance.
        /// </summary>
        private static readonly Ids Ids = CreateIds();

        /// <summary>
        /// Runs once, during type initialization, for the static Ids field.
        /// </summary>
        private static Ids CreateIds()
        {
            return new Ids();
        }

        /// <summary>
        /// One per GameCore, so the instances created here go with their run.
        /// </summary>
        private readonly Dictionary<object, object> instances = new Dictionary<object, object>();

        /// <summary>
        /// Memoizes one instance per constructor delegate. The key is the delegate, so a method
        /// group used for it must keep resolving to an equal delegate. It is not thread-safe, and a
        /// constructor that re-enters Single for its own key through a dependency cycle would
        /// recurse without end.
        /// </summary>
        private T Single<T>(Func<T> constructor) where T : class
        {
            // The constructor runs before Add, so any instances it builds through Single are
            // stored first; if it throws, nothing is stored and the next read retries.
            if (!instances.ContainsKey(constructor))
                instances.Add(constructor, constructor());

            return (T)instances[constructor];
        }
    }
}
