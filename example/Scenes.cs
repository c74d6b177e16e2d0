/*
 * Builds in code the object trees of the StartGame, Game and Shop scenes, so the host can load
 * them without scene files. Register hands each builder to Engine.RegisterScene, wrapped so that
 * Panels is emptied before every build. The builders create objects in a chosen order, wire views
 * into contexts and delivery objects, and record each object they show or hide in Panels for the
 * host's show command. Chunks, pickups and the power-up timer are built through Prefab, which
 * caches them by name across loads. The small helpers at the end create every node, give UI
 * components a RectTransform and set private fields by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using Garvotor.Seagulls.Game.Core.Infrastructure;
using Garvotor.Seagulls.Game.Delivery;
using Garvotor.Seagulls.Game.Delivery.Entities;
using Garvotor.Seagulls.Game.Delivery.Scene;
using Garvotor.Seagulls.Game.Delivery.View;
using Garvotor.Seagulls.Game.Delivery.View.SoundEffects;
using Garvotor.Seagulls.Generic;
using Garvotor.Seagulls.Metagame.Core;
using Garvotor.Seagulls.Shop.Delivery;
using Garvotor.Seagulls.Shop.Delivery.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameDelivery = Garvotor.Seagulls.Game.Delivery.Delivery;
using ShopDelivery = Garvotor.Seagulls.Shop.Delivery.Delivery;
using Object = UnityEngine.Object;

namespace Garvotor.Example;

/// <summary>
/// The scene builders: what each scene file would hold. Art is missing, so references the code only
/// shows are left to Engine.FillBlanks, which fills them with blank objects named after their fields.
/// The level geometry fits UnityGameConfiguration: floor top at y = 0, runner at y = 1, lanes 2.5 apart,
/// chunks 30 long.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Lane centres sit at x = lane × 2.5, so lanes -1, 0 and 1 are at -2.5, 0 and 2.5; the floor
    /// is three lanes, 7.5, wide.
    /// </summary>
    private const float LaneWidth = 2.5f;
    /// <summary>
    /// The floor spans z -15 to 15 around the chunk's origin, which is why every piece's z stays
    /// within ±15.
    /// </summary>
    private const float ChunkLength = 30f;
    /// <summary>
    /// Height of coin paths and spawn points, 0.3 above the runner's y = 1.
    /// </summary>
    private const float PickupHeight = 1.3f;

    /// <summary>
    /// The HUD gets one sprite for each of these kinds, and each power-up spawn point may offer any
    /// of them.
    /// </summary>
    private static readonly PowerUpType[] PowerUps =
        { PowerUpType.Boots, PowerUpType.DoubleCoins, PowerUpType.CoinMagnet, PowerUpType.DoubleGoalScore };

    /// <summary>The objects the code shows and hides; the host's show command lists the active ones.</summary>
    public static readonly List<GameObject> Panels = new List<GameObject>();

    /// <summary>
    /// Static, so cached prefabs outlive scene loads; see Prefab.
    /// </summary>
    private static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

    /// <summary>
    /// Has to run before the first LoadScene, because it ties each ScenesConfiguration scene name
    /// to its builder.
    /// </summary>
    public static void Register()
    {
        Register(ScenesConfiguration.Start, StartGame);
        Register(ScenesConfiguration.Game, Game);
        Register(ScenesConfiguration.Shop, Shop);
    }

    /// <summary>
    /// Clearing first keeps Panels to the scene being built; otherwise objects from the previous
    /// scene would stay in the list.
    /// </summary>
    private static void Register(ScenesConfiguration scene, Action build) => Engine.RegisterScene(scene.SceneName, () =>
    {
        Panels.Clear();
        build();
    });

    /// <summary>
    /// The home scene: the sound system first, then the Home context with a fresh configuration and
    /// its play and shop buttons on one canvas.
    /// </summary>
    public static void StartGame()
    {
        SoundSystem();
        var home = Add<StartGameContext>("Home");
        home.Configuration = Configuration();
        var canvas = Ui("Canvas");
        home.PlayButton = Button("PlayButton", canvas);
        home.ShopButton = Button("ShopButton", canvas);
    }

    public static void Game()
    {
        // PlayerAnimation.Start and the views' Starts run before Context.Start: Starts follow creation order.
        var player = Player();
        // The level container has no children of its own; FillBlanks supplies whatever references
        // it holds.
        var level = Add<DecorationList>("LevelContainer");
        Engine.FillBlanks(level);
        var canvas = Ui("Canvas");
        // The delivery gathers every view the Context drives; each builder below returns the
        // component its field expects.
        var delivery = new GameDelivery
        {
            UIBehavior = Hud(canvas),
            Background = Background(),
            BonzoFloorActivator = Panel(Add<BonzoFloorActivator>("BonzoFloor")),
            GameFinishedView = GameFinished(canvas),
            PauseView = Pause(canvas),
            WillyTutorialView = WillyTutorial(canvas),
            BonzoTutorialView = BonzoTutorial(canvas),
            InGameGoalView = Goal(canvas),
            PlayerView = player
        };
        // Created after the player and every view, so by the creation-order rule above its Start
        // runs last.
        var context = Add<Context>("Context");
        context.LevelContainer = level.transform;
        context.PlayerView = player;
        context.DefaultConfiguration = Configuration();
        context.Services = Infrastructure();
        context.Delivery = delivery;
        // Called after the fields above are set; the references not set here are the ones left to
        // FillBlanks.
        Engine.FillBlanks(context);
    }

    /// <summary>
    /// The shop: one ShopView object carries all three shop components, and the two item views
    /// share one configuration instance.
    /// </summary>
    public static void Shop()
    {
        var configuration = Configuration();
        var shop = Ui("ShopView");
        var view = shop.AddComponent<ShopView>();
        var characters = shop.AddComponent<ShopCharactersView>();
        var powerUps = shop.AddComponent<ShopPowerUpsView>();
        view.HomeButton = Button("HomeButton", shop);
        view.CharacterShop = Button("CharacterShop", shop);
        view.PowerUpShop = Button("PowerUpShop", shop);
        view.Currency = Dynamic("Currency", shop);
        // The confirm and power-up panels start hidden and the character panel shown, so the shop
        // opens on the characters tab with no purchase pending.
        view.ConfirmPurchasePanel = Panel(Ui("ConfirmPurchasePanel", shop), false);
        view.ConfirmPurchaseButton = Button("ConfirmPurchaseButton", view.ConfirmPurchasePanel);
        view.CancelPurchaseButton = Button("CancelPurchaseButton", view.ConfirmPurchasePanel);
        view.CharacterPanel = Panel(Ui("CharacterPanel", shop));
        view.PowerUpPanel = Panel(Ui("PowerUpPanel", shop), false);

        characters.Configuration = configuration;
        characters.BonzoEnabledPanel = Panel(Ui("BonzoEnabledPanel", view.CharacterPanel));
        characters.BonzoLockedPanel = Panel(Ui("BonzoLockedPanel", view.CharacterPanel));
        characters.BonzoLockedPanel.AddComponent<Animator>();
        characters.BonzoPurchase = Button("BonzoPurchase", characters.BonzoLockedPanel);
        characters.BonzoPrice = Label("BonzoPrice", characters.BonzoLockedPanel);

        powerUps.Configuration = configuration;
        // Field names follow the item name; a name with no matching field makes Set throw a
        // NullReferenceException.
        foreach (var item in new[] { "Boots", "DoubleCoins", "DoubleGoalScore", "CoinsMagnet" })
        {
            var locked = Panel(Ui(item + "LockedPanel", view.PowerUpPanel));
            locked.AddComponent<Animator>();
            // The magnet's button is the one exception: "CoinsMagnet" gives "CoinMagnetPurchase",
            // while "Boots" gives "BootsPurchase".
            var purchase = item == "CoinsMagnet" ? "CoinMagnetPurchase" : item + "Purchase";
            Set(powerUps, item + "LockedPanel", locked);
            Set(powerUps, item + "EnabledPanel", Panel(Ui(item + "EnabledPanel", view.PowerUpPanel)));
            Set(powerUps, item + "Usages", Label(item + "Usages", view.PowerUpPanel));
            // The purchase button and price are children of the locked panel, so they are active
            // only while that panel is.
            Set(powerUps, purchase, Button(purchase, locked));
            Set(powerUps, item + "Price", Label(item + "Price", locked));
        }

        // ShopContext is created last, after every view it is handed.
        Add<ShopContext>("ShopContext").Delivery = new ShopDelivery
        {
            ShopView = view,
            ShopCharactersView = characters,
            ShopPowerUpsView = powerUps
        };
    }

    /// <summary>
    /// Each call makes a new instance with default field values: Home and Context each get their
    /// own, and the shop's two item views share one.
    /// </summary>
    private static UnityGameConfiguration Configuration()
    {
        var configuration = ScriptableObject.CreateInstance<UnityGameConfiguration>();
        configuration.name = "GameConfiguration";
        return configuration;
    }

    /// <summary>One audio source per effect and per music track; the mixer's snapshots mute and unmute.</summary>
    private static void SoundSystem()
    {
        var sound = Add<UnitySoundSystem>("SoundSystem");
        var mixer = new AudioMixer { name = "AudioMixer" };
        sound.MuteSnapshot = mixer.FindSnapshot("Mute");
        sound.ActiveSnapshot = mixer.FindSnapshot("Active");
        // sfxClips and bgmClips are private, so they are set by name; each source is named after
        // its enum value, which Host.Show uses to find and stop sound effects.
        Set(sound, "sfxClips", Enum.GetValues<SfxType>()
            .Select(type => new SfxClip { Type = type, ClipSource = Source(type.ToString(), sound) }).ToList());
        Set(sound, "bgmClips", Enum.GetValues<BgmType>()
            .Select(type => new BgmClip { Type = type, ClipSource = Source(type.ToString(), sound) }).ToList());
    }

    /// <summary>
    /// The source is a child of the sound system's object and carries a clip of the same name.
    /// </summary>
    private static AudioSource Source(string name, Component parent)
    {
        var source = Add<AudioSource>(name, parent.gameObject);
        source.clip = new AudioClip { name = name };
        return source;
    }

    /// <summary>
    /// Starts at x = 0 (middle lane) and y = 1 (runner height). Willy's model starts active and
    /// Bonzo's hidden, and the boots and magnet meshes start hidden; all four are in Panels, so
    /// show lists whichever is turned on.
    /// </summary>
    private static PlayerAnimation Player()
    {
        var player = Add<PlayerAnimation>("Player");
        player.transform.position = new Vector3(0f, 1f, 0f);
        player.WillyModel = Panel(Node("WillyModel", player.gameObject));
        player.WillyAnimator = player.WillyModel.AddComponent<Animator>();
        player.BonzoModel = Panel(Node("BonzoModel", player.gameObject), false);
        player.BonzoAnimator = player.BonzoModel.AddComponent<Animator>();
        player.PowerupBoots = Panel(Add<SkinnedMeshRenderer>("PowerupBoots", player.WillyModel), false);
        player.PowerupMagnet = Panel(Add<SkinnedMeshRenderer>("PowerupMagnet", player.WillyModel), false);
        Engine.FillBlanks(player.gameObject.AddComponent<PlayerEffects>());
        return player;
    }

    private static GameFlowBehavior Hud(GameObject canvas)
    {
        var hud = Add<GameFlowBehavior>("Hud", canvas);
        hud.Score = Dynamic("Score", hud.gameObject);
        hud.Currency = Dynamic("Currency", hud.gameObject);
        hud.PauseTimer = Label("PauseTimer", hud.gameObject);
        hud.BonzoTimer = Panel(Ui("BonzoTimer", hud.gameObject), false);
        hud.BonzoTimerImage = Add<Image>("BonzoTimerImage", hud.BonzoTimer);
        hud.TimerContainer = Ui("TimerContainer", hud.gameObject).transform;
        // The timer is built as a cached prefab rather than placed under the HUD; its TimerImage
        // name contains "Timer", so Host.Show lists its fill even when full.
        hud.TimerPrefab = Prefab("PowerUpTimer", () =>
        {
            var timer = Add<TimerBehaviour>("PowerUpTimer");
            timer.TimerImage = Add<Image>("TimerImage", timer.gameObject);
            return timer.gameObject;
        });
        hud.DoubleGoalVfx = Panel(Node("DoubleGoalVfx", hud.gameObject), false);
        hud.DoubleCoinVfx = Panel(Node("DoubleCoinVfx", hud.gameObject), false);
        // Each sprite is named after its kind, which Host.Show prints beside an image's fill.
        hud.PowerupSprites = PowerUps.Select(type => new PowerupSprite { Powerup = type, Sprite = new Sprite { name = type.ToString() } }).ToArray();
        Engine.FillBlanks(hud);
        return hud;
    }

    private static BackgroundSwapper Background()
    {
        var background = Add<BackgroundSwapper>("Background");
        // One material per GameMode value, named after the mode followed by "Background".
        background.Backgrounds = Enum.GetValues<GameMode>()
            .Select(mode => new BackgroundType { Mode = mode, Material = new Material { name = mode + "Background" } }).ToArray();
        Engine.FillBlanks(background);
        return background;
    }

    private static GameFinishedView GameFinished(GameObject canvas)
    {
        // Both popups start hidden, and their buttons and texts are their children, so these
        // become active only with their popup.
        var view = Add<GameFinishedView>("GameFinishedView", canvas);
        var gameOver = view.GameOverPopup = Panel(Ui("GameOverPopup", view.gameObject), false);
        view.GoHomeButton = Button("GoHomeButton", gameOver);
        view.ResetButton = Button("ResetButton", gameOver);
        view.DistancePerRun = Dynamic("DistancePerRun", gameOver);
        view.CurrencyPerRun = Label("CurrencyPerRun", gameOver);
        view.ScorePerRun = Label("ScorePerRun", gameOver);
        view.HighScore = Label("HighScore", gameOver);
        view.HighScoreIcon = Panel(Ui("HighScoreIcon", gameOver));
        var secondChance = view.SecondChancePopup = Panel(Ui("SecondChancePopup", view.gameObject), false);
        view.AcceptButton = Button("AcceptButton", secondChance);
        view.RejectButton = Button("RejectButton", secondChance);
        return view;
    }

    private static PauseBehavior Pause(GameObject canvas)
    {
        var pause = Add<PauseBehavior>("PauseView", canvas);
        pause.PauseButton = Button("PauseButton", pause.gameObject);
        var panel = pause.PanelElements = Panel(Ui("PanelElements", pause.gameObject), false);
        pause.ResumeButton = Button("ResumeButton", panel);
        pause.LevelSelectButton = Button("LevelSelectButton", panel);
        pause.MuteButton = Button("MuteButton", panel);
        pause.UnMuteButton = Button("UnMuteButton", panel);
        pause.UnMuteButton.gameObject.SetActive(false);
        return pause;
    }

    private static WillyTutorialBehavior WillyTutorial(GameObject canvas)
    {
        var tutorial = Add<WillyTutorialBehavior>("WillyTutorialView", canvas);
        tutorial.gameObject.AddComponent<CanvasGroup>();
        tutorial.TimeAlpha = 0.25f;
        tutorial.ArrowMaxAlpha = 1f;
        tutorial.TimeShowRightArrow = 1f;
        tutorial.TimeShowLeftArrow = 1.5f;
        tutorial.TimeShowUpArrow = 1f;
        tutorial.TimeShowDownArrow = 1f;
        tutorial.TimeToDeactivate = 1f;
        // The arrows start hidden and are in Panels, so show lists each one while it is active.
        tutorial.ArrowRight = Panel(Add<Image>("ArrowRight", tutorial.gameObject), false);
        tutorial.ArrowLeft = Panel(Add<Image>("ArrowLeft", tutorial.gameObject), false);
        tutorial.ArrowUp = Panel(Add<Image>("ArrowUp", tutorial.gameObject), false);
        tutorial.ArrowDown = Panel(Add<Image>("ArrowDown", tutorial.gameObject), false);
        return tutorial;
    }

    private static BonzoTutorialBehaviour BonzoTutorial(GameObject canvas)
    {
        var tutorial = Add<BonzoTutorialBehaviour>("BonzoTutorialView", canvas);
        // A hidden CanvasGroup goes into the private canvas field; the title and text are
        // TextMeshPro labels, so Host.Show lists them under texts.
        var panel = Panel(Add<CanvasGroup>("BonzoTutorialPanel", tutorial.gameObject), false);
        Set(tutorial, "canvas", panel);
        Set(tutorial, "timeOnScreen", 3f);
        Set(tutorial, "title", Tmp("title", panel.gameObject, "Bonzo mode!"));
        Set(tutorial, "text", Tmp("text", panel.gameObject, "Steer Bonzo left and right"));
        Engine.FillBlanks(tutorial);
        return tutorial;
    }

    private static InGameGoalView Goal(GameObject canvas)
    {
        // Ui comes first, then the component: Add gives a RectTransform only to UIBehaviour types,
        // and the cast below needs one.
        var goal = Ui("InGameGoalView", canvas).AddComponent<InGameGoalView>();
        var rect = (RectTransform)goal.transform;
        rect.anchoredPosition = new Vector2(0f, 800f);
        rect.sizeDelta = new Vector2(600f, 150f);
        goal.GoalDistanceTID = "goal_distance";
        goal.GoalCoinsTID = "goal_coins";
        goal.GoalJumpTID = "goal_jump";
        goal.GoalCompletedTID = "goal_completed";
        goal.Description = Label("Description", goal.gameObject);
        goal.Progress = Dynamic("Progress", goal.gameObject);
        // Host.Show lists this slider once its value is above 0 or its maximum is not 1.
        goal.CompletionBar = Add<Slider>("CompletionBar", goal.gameObject);
        goal.Check = Panel(Add<Image>("Check", goal.gameObject), false);
        Engine.FillBlanks(goal);
        return goal;
    }

    /// <summary>The prefab lists: a few chunks per mode and difficulty, the start chunks and one pickup per kind.</summary>
    private static UnityGameInfrastructure Infrastructure()
    {
        // Two Willy chunks (A and B) and two Bonzo chunks (one for each obstacle side) per
        // difficulty, so each of those lists holds 3 × 2 = 6 prefabs.
        var difficulties = new[] { ChunkDifficulty.Easy, ChunkDifficulty.Medium, ChunkDifficulty.Hard };
        return new UnityGameInfrastructure
        {
            CoinPickUpPrefab = Pickup<CoinPickUpBehaviour>("CoinPickUp"),
            CharacterPickUpPrefabs = new[] { Pickup<BonzoPickUpBehaviour>("BonzoPickUp") },
            PowerUpPickUpPrefabs = new[]
            {
                Pickup<BootsPickUpBehaviour>("BootsPickUp"), Pickup<DoubleCoinsPickupBehaviour>("DoubleCoinsPickUp"),
                Pickup<MagnetPickupBehaviour>("MagnetPickUp"), Pickup<DoubleGoalScorePickupBehaviour>("DoubleGoalScorePickUp")
            },
            ChunkPrefabs = difficulties.SelectMany(d => new[] { WillyChunk(d, true), WillyChunk(d, false) }).ToArray(),
            BonzoChunkPrefabs = difficulties.SelectMany(d => new[] { BonzoChunk(d, 1), BonzoChunk(d, -1) }).ToArray(),
            BonzoTutorialPrefabs = new[] { BonzoTutorialChunk(1), BonzoTutorialChunk(2) },
            TutorialChunk = Chunk("TutorialChunk", ChunkType.Tutorial, ChunkDifficulty.Easy, chunk =>
            {
                // Obstacles in lane 0 at z -8, lane 1 at z 2 and lane 0 again at z 10.
                Obstacle(chunk, 0, -8f);
                Obstacle(chunk, 1, 2f);
                Obstacle(chunk, 0, 10f);
            }),
            InitialChunkWilly = Chunk("InitialChunkWilly", ChunkType.InitialWilly, ChunkDifficulty.Easy, chunk => { }),
            InitialChunkBonzo = Chunk("InitialChunkBonzo", ChunkType.InitialBonzo, ChunkDifficulty.Easy, chunk => { })
        };
    }

    /// <summary>
    /// Coins then an obstacle in the middle lane, obstacles in the left lane as the difficulty grows, coins in
    /// the right lane, and at the end a power-up (first kind) or a character (second kind) spawn point.
    /// </summary>
    private static GameObject WillyChunk(ChunkDifficulty difficulty, bool first)
    {
        // Names combine difficulty and variant, e.g. Medium with first false gives "WillyMediumB".
        return Chunk("Willy" + difficulty + (first ? "A" : "B"), ChunkType.Willy, difficulty, chunk =>
        {
            // Four coins in the middle lane from z -14 to 2, ahead of the obstacle at z 5 (A) or 8
            // (B).
            Coins(chunk, 0, -14f, 2f, 4);
            Obstacle(chunk, 0, first ? 5f : 8f);
            // Medium and Hard add a lane -1 obstacle at z -8 (A) or 8 (B); Hard adds another on
            // that lane at the opposite z and a swinging obstacle at z 0.
            if (difficulty != ChunkDifficulty.Easy) Obstacle(chunk, -1, first ? -8f : 8f);
            if (difficulty == ChunkDifficulty.Hard)
            {
                Obstacle(chunk, -1, first ? 8f : -8f);
                MovingObstacle(chunk, 0f);
            }
            // Five coins in lane 1 from z -10 to 10.
            Coins(chunk, 1, -10f, 10f, 5);
            // The spawn point sits at lane 1's x, pickup height and z 12, past the end of that
            // lane's coins.
            var spawn = Node(first ? "PowerUpSpawnPoint" : "CharacterSpawnPoint", chunk.gameObject, new Vector3(LaneWidth, PickupHeight, 12f));
            if (first)
            {
                var powerUp = spawn.AddComponent<PowerUpSpawnPoint>();
                powerUp.PossiblePickups = PowerUps;
                powerUp.Chance = 100;
            }
            else spawn.AddComponent<CharacterSpawnPoint>().Chance = 100;
        });
    }

    /// <summary>Bonzo drifts freely: coins in the middle, obstacles at one side (both sides when hard).</summary>
    private static GameObject BonzoChunk(ChunkDifficulty difficulty, int side)
    {
        // side 1 gives the A chunk and -1 the B chunk; the first obstacle sits in lane side at z 0
        // and, when Hard, the second in the opposite lane at z 8.
        return Chunk("Bonzo" + difficulty + (side > 0 ? "A" : "B"), ChunkType.Bonzo, difficulty, chunk =>
        {
            Obstacle(chunk, side, 0f);
            if (difficulty == ChunkDifficulty.Hard) Obstacle(chunk, -side, 8f);
            // Eight coins in the middle lane, z -12 to 12.
            Coins(chunk, 0, -12f, 12f, 8);
        });
    }

    private static GameObject BonzoTutorialChunk(int order)
    {
        return Chunk("BonzoTutorial" + order, ChunkType.BonzoTutorial, ChunkDifficulty.Easy, chunk => Coins(chunk, 0, -12f, 12f, 8));
    }

    /// <summary>
    /// The pieces callback runs only when Prefab misses its cache, so each chunk name is built once
    /// per cache life; pieces become children of the chunk and are placed in its local space.
    /// </summary>
    private static GameObject Chunk(string name, ChunkType type, ChunkDifficulty difficulty, Action<Transform> pieces) => Prefab(name, () =>
    {
        var chunk = Add<ChunkBehaviour>(name);
        chunk.ChunkType = type;
        chunk.Difficulty = difficulty;
        chunk.Length = ChunkLength;
        // Centred at y -0.5 with height 1, so the floor's top is at y = 0.
        Box<FloorBehaviour>("Floor", chunk.transform, new Vector3(0f, -0.5f, 0f), new Vector3(3 * LaneWidth, 1f, ChunkLength));
        pieces(chunk.transform);
        return chunk.gameObject;
    });

    /// <summary>
    /// A 2-unit cube centred at y = 1, filling the floor top up to y = 2, at x = lane × 2.5.
    /// </summary>
    private static void Obstacle(Transform chunk, int lane, float z) =>
        Box<ObstacleBehaviour>("Obstacle", chunk, new Vector3(lane * LaneWidth, 1f, z), new Vector3(2f, 2f, 2f));

    /// <summary>An obstacle that swings between the outer lanes, its wheel turning with it.</summary>
    private static void MovingObstacle(Transform chunk, float z)
    {
        // The limits sit at x -2.5 and 2.5 relative to the obstacle; the moving part is a child
        // cube, and the rotator is on its own child of that part, turning about the x axis at
        // speed 5.
        var moving = Add<MovingHorizontalObstacle>("MovingObstacle", chunk.gameObject);
        moving.transform.localPosition = new Vector3(0f, 0f, z);
        moving.LeftLimit = Node("LeftLimit", moving.gameObject, new Vector3(-LaneWidth, 0f, 0f)).transform;
        moving.RightLimit = Node("RightLimit", moving.gameObject, new Vector3(LaneWidth, 0f, 0f)).transform;
        moving.MovingPart = Box<ObstacleBehaviour>("MovingPart", moving.transform, new Vector3(0f, 1f, 0f), new Vector3(2f, 2f, 2f));
        moving.WheelRotator = Add<AutoRotate>("WheelRotator", moving.MovingPart.gameObject);
        moving.WheelRotator.Axis = Vector3.right;
        moving.WheelRotator.Speed = 5f;
    }

    /// <summary>
    /// Puts T on a new child of the chunk, places it locally and gives it a box collider of the
    /// given size; the transform is returned for callers that keep it, as MovingObstacle does.
    /// </summary>
    private static Transform Box<T>(string name, Transform chunk, Vector3 position, Vector3 size) where T : Component
    {
        var piece = Add<T>(name, chunk.gameObject);
        piece.transform.localPosition = position;
        piece.gameObject.AddComponent<BoxCollider>().size = size;
        return piece.transform;
    }

    /// <summary>
    /// Two nodes on one lane at pickup height: lane 1 from -10 to 10 gives (2.5, 1.3, -10) and
    /// (2.5, 1.3, 10), with CoinAmount set to amount.
    /// </summary>
    private static void Coins(Transform chunk, int lane, float from, float to, int amount)
    {
        var path = Add<CoinPath>("CoinPath", chunk.gameObject);
        path.CoinAmount = amount;
        path.PathNodes = new List<Transform>
        {
            Node("Node0", path.gameObject, new Vector3(lane * LaneWidth, PickupHeight, from)).transform,
            Node("Node1", path.gameObject, new Vector3(lane * LaneWidth, PickupHeight, to)).transform
        };
    }

    /// <summary>A pickup prefab: its behaviour and a flat box above the runner's downward rays.</summary>
    private static GameObject Pickup<T>(string name) where T : Component => Prefab(name, () =>
    {
        var pickup = Add<T>(name);
        // A flat 1 × 0.4 × 1 box centred on the pickup's origin.
        pickup.gameObject.AddComponent<BoxCollider>().size = new Vector3(1f, 0.4f, 1f);
        Engine.FillBlanks(pickup);
        return pickup.gameObject;
    });

    /// <summary>Prefabs are assets: made once and kept across scene loads, made again after Engine.Reset destroyed them.</summary>
    private static GameObject Prefab(string name, Func<GameObject> build)
    {
        // Rebuilds when the name is missing or the cached object compares equal to null, as a
        // destroyed Unity object does; otherwise build is not called at all.
        if (!Prefabs.TryGetValue(name, out var prefab) || prefab == null) Prefabs[name] = prefab = Engine.AsPrefab(build());
        return prefab;
    }

    /// <summary>
    /// shown must be a GameObject or a Component; the object's active state is set and it is added
    /// to Panels for show.
    /// </summary>
    private static T Panel<T>(T shown, bool active = true) where T : Object
    {
        var gameObject = shown as GameObject ?? (shown as Component).gameObject;
        gameObject.SetActive(active);
        Panels.Add(gameObject);
        return shown;
    }

    /// <summary>
    /// The parent is set before localPosition, so the position is relative to that parent; without
    /// one it is a world position.
    /// </summary>
    private static GameObject Node(string name, GameObject parent = null, Vector3 position = default)
    {
        var node = new GameObject(name);
        if (parent != null) node.transform.SetParent(parent.transform);
        node.transform.localPosition = position;
        return node;
    }

    private static GameObject Ui(string name, GameObject parent = null)
    {
        var node = Node(name, parent);
        // Adding a RectTransform replaces the plain Transform, which UI components need.
        node.AddComponent<RectTransform>();
        return node;
    }

    private static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        // UIBehaviour types such as Button, Text, Image, Slider and TextMeshProUGUI get a
        // RectTransform node; all others get a plain one.
        var node = typeof(UIBehaviour).IsAssignableFrom(typeof(T)) ? Ui(name, parent) : Node(name, parent);
        return node.AddComponent<T>();
    }

    private static Button Button(string name, GameObject parent) => Add<Button>(name, parent);

    private static Text Label(string name, GameObject parent) => Add<Text>(name, parent);

    private static TextMeshProUGUI Tmp(string name, GameObject parent, string text)
    {
        var label = Add<TextMeshProUGUI>(name, parent);
        label.text = text;
        return label;
    }

    private static DynamicText Dynamic(string name, GameObject parent)
    {
        // The DynamicText goes on the same object as a Text, with the format "{0}".
        var text = Add<Text>(name, parent).gameObject.AddComponent<DynamicText>();
        text.TextFormat = "{0}";
        return text;
    }

    /// <summary>Sets a serialized field by name, as a scene file does for private [SerializeField] ones.</summary>
    private static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)!.SetValue(target, value);
}
