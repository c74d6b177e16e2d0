/*
 * Boots a gameplay scene and connects domain events, input, collisions and the session together.
 * Context, a scene component, sets up translations in Awake. In Start it builds the infrastructure
 * and the GameCore, then wires everything before starting the game. Delivery is a serialized
 * holder of scene views; it receives the same core and services and creates the presenters that
 * link domain events to those views. Every subscription made through Context's Subscribe methods
 * ends with the Context's GameObject. Order in Start matters: services are initialized before the
 * core is built from them, and the game starts only after the subscriptions are in place.
 */
using System;
using System.Linq;
using Garvotor.Seagulls.Game.Core;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using Garvotor.Seagulls.Game.Core.Domain.Services;
using Garvotor.Seagulls.Game.Core.Infrastructure;
using Garvotor.Seagulls.Metagame.Core.Infrastructure.Metrics;
using Garvotor.Seagulls.Game.Delivery.Presentation;
using Garvotor.Seagulls.Game.Delivery.Presentation.Game;
using Garvotor.Seagulls.Game.Delivery.Presentation.UI;
using Garvotor.Seagulls.Game.Delivery.Scene;
using Garvotor.Seagulls.Game.Delivery.View;
using Garvotor.Seagulls.Metagame.Core;
using Garvotor.Seagulls.Metagame.Core.Domain.Services;
using Garvotor.UnityTranslationClient;
using UniRx;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Delivery
{
    public class Context : MonoBehaviour, Subscriber
    {
        private int score;
        
        /// <summary>
        /// The same id keys the player's GameObject in the id map and is passed to the services and
        /// to the collision queries, so all of these refer to one player.
        /// </summary>
        private const int PlayerId = 0;

        private GameCore game;

        public Transform LevelContainer;
        public PlayerAnimation PlayerView;
        
        public UnityGameConfiguration DefaultConfiguration;
        public UnityGameInfrastructure Services;
        public Delivery Delivery;
        private void Awake()
        {
            // Runs in Awake so the translator is set before Start methods use it; the language
            // enum name is lowercased, e.g. English becomes "english".
            TranslatorProvider.InitTranslator(Application.systemLanguage.ToString().ToLower());
        }

        void Start()
        {
            var idGameObjectMap = new UnityIdGameObjectMap();
            // The player view is registered before Services.Initialize, which receives this map
            // together with the same PlayerId.
            idGameObjectMap.Map(PlayerId, PlayerView.gameObject);

            var metagameServices = new UnityMetagameInfrastructure(DefaultConfiguration);
            var configuration = metagameServices.Configuration;
            var metricsService = metagameServices.MetricsService;

            // Runs before GameCore is constructed, because the core is built from these services.
            Services.Initialize(idGameObjectMap, LevelContainer, configuration, PlayerId);

            game = new GameCore(Services, metagameServices);

            var actions = game.DomainActions;
            var events = game.DomainEvents;

            // The services get this Context as their subscriber together with the domain events.
            Services.DoSubscriptions(this, events);

            // Initialize comes before DoSubscriptions, which reads the fields Initialize fills.
            Delivery.Initialize(this, game, Services, metagameServices, configuration, LevelContainer, PlayerId);
            Delivery.DoSubscriptions();

            // Frontal movement halts when a mode change is ready and resumes once the game mode
            // has changed.
            Subscribe(events.FrontalMovement.Stop,  events.OnChangeModeReady);
            Subscribe(events.FrontalMovement.Resume, events.OnGameModeChanged);

            // Each end-of-run message records the high score and currency and marks the session as
            // game over. It is also forwarded to the ads service and to the shop's power-up usage
            // check.
            Subscribe<EndOfLevelMessage>(Services.GetGameSession.SetHighScore, events.OnRunEnded);
            Subscribe<EndOfLevelMessage>(Services.GetGameSession.SetCurrency, events.OnRunEnded);
            Subscribe<EndOfLevelMessage>(_ => Services.GetGameSession.SetGameOver(true), events.OnRunEnded);
            Subscribe<EndOfLevelMessage> (metagameServices.UnityAdsService.OnLevelLost, events.OnRunEnded);
            Subscribe<EndOfLevelMessage> (metagameServices.ShopItemProvider.CheckPowerUpUsage, events.OnRunEnded);

            // Coins are doubled while a DoubleCoins power-up begins or resumes, and set back to
            // single when it pauses or ends; every other power-up type is filtered out.
            Subscribe(Services.GetCoinPickUps.SetDoubleCoins,
                events.OnPowerUpBegin.Where(powerup => powerup.Type == PowerUpType.DoubleCoins));
            Subscribe(Services.GetCoinPickUps.SetDoubleCoins,
                events.OnPowerUpResume.Where(powerup => powerup.Type == PowerUpType.DoubleCoins));
            Subscribe(Services.GetCoinPickUps.SetSingleCoins,
                events.OnPowerUpPause.Where(powerup => powerup.Type == PowerUpType.DoubleCoins));
            Subscribe(Services.GetCoinPickUps.SetSingleCoins,
                events.OnPowerUpEnd.Where(powerup => powerup.Type == PowerUpType.DoubleCoins));

            // Where an action takes no argument, the second Subscribe overload drops the input
            // stream's value.
            Subscribe(actions.MoveToLeftLane.Do        , Services.GetInputService.Left    );
            Subscribe(actions.MoveToRightLane.Do       , Services.GetInputService.Right   );
            Subscribe(actions.Jump.Do                  , Services.GetInputService.Up      );
            Subscribe(actions.Roll.Do                  , Services.GetInputService.Down    );
            Subscribe(actions.MoveSideways.Do          , Services.GetInputService.Sideways);

            // A frontal hit both triggers the obstacle action and marks the session's end game;
            // the int payload is ignored for the latter.
            Subscribe(actions.BumpIntoObstacle.Do    , Services.Collisions.EnterFrontalCollision(PlayerId));
            Subscribe<int>(_ => Services.GetGameSession.SetEndGame(true), Services.Collisions.EnterFrontalCollision(PlayerId));
            
            // BottomCollision gets the player's Ground and Unground actions as its two callbacks.
            Services.Collisions.BottomCollision(
                PlayerId,
                actions.Ground.Do,
                actions.Unground.Do);

            // Runs after every subscription above and in Delivery, so all handlers are attached
            // before the game starts.
            actions.StartGame.Do();
            
            metricsService.GameplayStart();
        }

        /// <summary>
        /// TakeUntilDestroy ends the subscription when this component's GameObject is destroyed, so
        /// callers keep no handle to dispose.
        /// </summary>
        public void Subscribe<T>(Action<T> subscriber, IObservable<T> to)
        {
            to.TakeUntilDestroy(this).Subscribe(subscriber);
        }

        /// <summary>
        /// Overload for parameterless handlers: each value from the stream calls subscriber once
        /// and the value itself is discarded.
        /// </summary>
        public void Subscribe<T>(Action subscriber, IObservable<T> to)
        {
            to.TakeUntilDestroy(this).Subscribe(_ => subscriber());
        }
    }

    /// <summary>
    /// Serializable so its view references can be set in the inspector as a field of Context. After
    /// Initialize it also holds the core and services that the presenters use.
    /// </summary>
    [Serializable]
    public class Delivery
    {
        public GameFlowBehavior UIBehavior;

        [Header("Scene")]
        public BackgroundSwapper Background;
        public BonzoFloorActivator BonzoFloorActivator;

        [Header("Goals Data")]

        public GameFinishedView GameFinishedView;
        public PauseBehavior PauseView;
        public WillyTutorialBehavior WillyTutorialView;
        public BonzoTutorialBehaviour BonzoTutorialView;
        public InGameGoalView InGameGoalView;
        public PlayerAnimation PlayerView;

        private DomainActions domainActions;
        private DomainEvents domainEvents;
        
        private Transform container;

        private GameFinishedPresenter gameFinishedPresenter;
        private PausePresenter pausePresenter;
        private InGameGoalsPresenter inGameGoalsPresenter;
        private PickUpsPresenter pickUpsPresenter;

        private GameSession gameSession;
        private Subscriber subscriber;
        private InputService input;
        
        private Garvotor.Seagulls.Game.Core.Domain.LevelGeneration.Chunks chunks;

        private UnityMetagameInfrastructure metagameServices;
        private UnityGameInfrastructure gameServices;

        /// <summary>
        /// Stores the core's actions and events, plus the session, input and chunks from the game
        /// services, and then builds the presenters.
        /// </summary>
        public void Initialize(Subscriber subscriber, GameCore core, UnityGameInfrastructure gameServices, UnityMetagameInfrastructure metagameServices, GameConfiguration configuration,  Transform levelContainer, int playerId)
        {
            this.subscriber = subscriber;
            this.gameServices = gameServices;
            this.metagameServices = metagameServices;
            domainActions = core.DomainActions;
            domainEvents = core.DomainEvents;
            container = levelContainer;
            gameSession = gameServices.GetGameSession;
            input = gameServices.GetInputService;
            chunks = gameServices.GetChunks;
            
            UIBehavior.SetBonzoTime(configuration.GetBonzoModeTime);

            // CreateDevTools is the DebugMode choice, with an empty action as the alternative; it
            // reads gameSession and chunks, so the assignments above must come first.
            FeatureToggles.Choose(Features.DebugMode, CreateDevTools, () => { }); 

            // The new instances are not kept in fields; PickUpsPresenter, for one, does its
            // subscribing in its constructor, so creating it is enough.
            new PausePresenter(subscriber, domainActions, domainEvents, PauseView, gameSession);
            new PickUpsPresenter(subscriber, domainActions, gameServices, playerId);
            new GameFinishedPresenter(subscriber, domainActions, domainEvents, GameFinishedView, metagameServices.UnityAdsService, gameSession);
            new InGameGoalsPresenter(subscriber, domainEvents, InGameGoalView);
            new WorldPresenter(subscriber, domainEvents, container, Background, BonzoFloorActivator);
            SoundPresenter.Start();
        }

        /// <summary>
        /// Wires the static presenters to the domain events, using the subscriber, events, session
        /// and services stored by Initialize.
        /// </summary>
        public void DoSubscriptions()
        {
            FeatureToggles.Choose(Features.EditorMode, EnableEditorDevTools, () => { }); 
            
            WillyTutorialPresenter.DoSubscriptions(subscriber, domainEvents, gameSession, WillyTutorialView);
            BonzoTutorialPresenter.DoSubscriptions(subscriber, BonzoTutorialView, domainEvents, gameSession);
            
            PlayerPresenter.DoSubscriptions(subscriber, domainEvents, PlayerView);
            InGameUIPresenter.DoSubscriptions(subscriber, domainEvents, UIBehavior);
            MetricsPresenter.DoSubscriptions(subscriber, domainEvents, gameServices, metagameServices, GameFinishedView);
            SoundPresenter.DoSubscriptions(subscriber, gameServices, domainEvents);
        }
        
        
        private void CreateDevTools()
        {
            DevToolsView.Create(gameSession, chunks);
        }

        private void EnableEditorDevTools()
        {
            // Keyboard shortcuts are added when the EditorMode feature is chosen, with the input
            // service passed as a KeyboardInput.
            DevToolsPresenter.DoSubscriptions(subscriber, domainActions, input as KeyboardInput);
        }
    }

}
