/*
 * Provides the Unity side of the game's services: it builds collision, pick-up, chunk, session,
 * timeline and surroundings objects from inspector-assigned prefabs and the run's configuration,
 * and exposes them through the GameServices getters. Initialize must run first because it fills
 * the id-to-GameObject lookups and configuration that DoSubscriptions later reads. DoSubscriptions
 * then ties chunks, input and coin attraction to the pausable time and game events.
 * UnityIdGameObjectMap links numeric piece ids to scene objects for the other classes, while
 * UnityLandableDetection and UnitySurroundings answer physics raycast queries around the player's
 * transform.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;
using Garvotor.Seagulls.Game.Core.Domain.Movement;
using Garvotor.Seagulls.Game.Core.Domain.Pieces.Coins;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using Garvotor.Seagulls.Game.Core.Domain.Services;
using Garvotor.Seagulls.Game.Core.Infrastructure.Repositories;
using Garvotor.Seagulls.Game.Delivery;
using Garvotor.Seagulls.Game.Delivery.Presentation.Game;
using Garvotor.Seagulls.Generic;
using Garvotor.Seagulls.Metagame.Core.Domain.Services;
using Garvotor.Seagulls.Metagame.Core.Infrastructure;
using Functional.Maybe;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Garvotor.Seagulls.Game.Core.Infrastructure
{
[Serializable]
public class UnityGameInfrastructure : GameServices
{
    public GameObject CoinPickUpPrefab;
    public GameObject[] CharacterPickUpPrefabs;
    public GameObject[] PowerUpPickUpPrefabs;
    /// <summary>
    /// Stays null until Initialize assigns it, so GetCollisions returns null before that.
    /// </summary>
    [CanBeNull]
    public UnityCollisions Collisions;
    public GameObject[] ChunkPrefabs;
    public GameObject[] BonzoChunkPrefabs;
    public GameObject[] BonzoTutorialPrefabs;
    public GameObject TutorialChunk;
    public GameObject InitialChunkWilly;
    public GameObject InitialChunkBonzo;
    public bool DesignerMode;
    public GameObject[] DesignerModeWillyChunks;
    public GameObject[] DesignerModeBonzoChunks;

    /// <summary>
    /// Static, so it is shared by every instance; each Initialize replaces it with a counter on the
    /// newest timeline.
    /// </summary>
    private static FpsCounter fpsCounter;

    private GameConfiguration configuration;
    private InputService inputService;
    private UnityLandableDetection landableDetection;

    /// <summary>
    /// Null until DoSubscriptions picks an input implementation.
    /// </summary>
    public InputService GetInputService
    {
        get { return inputService; }
    }

    public Collisions GetCollisions
    {
		get { return Collisions; }
	}

	public Surroundings GetSurroundings { get; private set; }

    public LandableDetection GetLandableDetection
    {
        get { return landableDetection; }
    }

    public IObservable<float> GetTimeline { get; private set; }

    public CoinPickUps GetCoinPickUps { get; private set; }

    public CharacterPickUps GetCharacterPickUps { get; private set; }

    public Chunks GetChunks { get; private set; }

    public GameSession GetGameSession { get; private set; }
    public PowerUpPickUps GetPowerUpPickUps { get; private set; }

    public int GetRandom(int min, int max)
    {
        return MathHelper.GetRandom(min, max);
    }

    public FpsCounter GetFpsCounterService()
    {
        return fpsCounter;
    }

    /// <summary>
    /// The player id must already be mapped in idGameObjectMap, because the Dictionary indexer
    /// behind Get throws KeyNotFoundException for a missing id. configuration is stored here for
    /// later use by CreateUnityChunks and DoSubscriptions.
    /// </summary>
    public void Initialize(UnityIdGameObjectMap idGameObjectMap, Transform levelContainer,
		GameConfiguration configuration, int playerId)
    {
		var unityPieceSpawner = new UnityPieceSpawner(levelContainer);
		
		this.configuration = configuration;
        Collisions = new UnityCollisions(idGameObjectMap, configuration.GetFrontalRayLength,
			configuration.GetDownwardsRayLength, configuration.GetFrontRaySeparation,
			configuration.GetDownwardsRaySeparation);
        GetCoinPickUps = new UnityCoinPickUps(CoinPickUpPrefab, idGameObjectMap, unityPieceSpawner, playerId, configuration.GetMagnetZThreshold, configuration.GetMagnetSpeed);
        GetCharacterPickUps = new UnityCharacterPickUps(CharacterPickUpPrefabs, idGameObjectMap, unityPieceSpawner);
        GetPowerUpPickUps = new UnityPowerUpsPickUps(PowerUpPickUpPrefabs, idGameObjectMap, unityPieceSpawner, playerId);
        // Runs after configuration is assigned on the line above, since CreateUnityChunks reads
        // the moving-obstacles speed from it.
        GetChunks = CreateUnityChunks(idGameObjectMap, levelContainer);
        GetGameSession = new UnityGameSession();
        GetTimeline = Timeline.Start();
        fpsCounter = new FpsCounter(GetTimeline);

        GetSurroundings = new UnitySurroundings(idGameObjectMap, configuration.GetSidewaysRayLength, configuration.GetSidewaysRaySeparation, playerId);
        var playerGameObject = idGameObjectMap.Get(playerId);
        landableDetection = new UnityLandableDetection(playerGameObject.transform);
    }

    /// <summary>
    /// Needs Initialize to have run first, or GetChunks and configuration are still null. Chunks,
    /// keyboard input, touch input and coin attraction all use the pausable time, so they stop
    /// while the game is paused.
    /// </summary>
    public void DoSubscriptions(Subscriber subscriber, DomainEvents events)
    {
        var timeline = events.PausableTime;
        var speedStream = events.OnSpeedIncreased;
        GetChunks.SetTimeline(timeline);
        GetChunks.SetLevelSpeed(speedStream);
        // Keyboard input is chosen in the editor and touch input elsewhere. Swipe thresholds come
        // from screen percentages, so they scale with the device resolution.
        inputService = ChooseImplementation.ForEditor<InputService>(
            () => new KeyboardInput(configuration.GetKeyboardHorizontalMovement, timeline),
            () =>
                new TouchInput(
                    CalculateScreenSwipePerSize(configuration.GetMinimumSwipeVerticalScreenPercentaje, Screen.height),
                    CalculateScreenSwipePerSize(configuration.GetMinimumSwipeHorizontalScreenPercentage, Screen.width),
                    configuration.GetMinimumVerticalSwipeAngle, timeline));
        AttractNearbyCoinsPresenter.DoSubscriptions(subscriber,  GetCoinPickUps, events.PausableTime, events.OnPowerUpBegin, events.OnPowerUpEnd, events.OnGameModeChanged);
    }

	private Chunks CreateUnityChunks(UnityIdGameObjectMap idGameObjectMap, Transform levelContainer)
	{
		// Designer mode swaps only the Willy and Bonzo chunk lists. The tutorial and initial
		// chunks are the same in both branches.
		return DesignerMode
		    ? new UnityChunks(idGameObjectMap, levelContainer, DesignerModeWillyChunks, DesignerModeBonzoChunks, BonzoTutorialPrefabs, InitialChunkWilly,
		        InitialChunkBonzo, TutorialChunk, configuration.GetMovingObstaclesSpeed)
		    : new UnityChunks(idGameObjectMap, levelContainer, ChunkPrefabs, BonzoChunkPrefabs, BonzoTutorialPrefabs,
				InitialChunkWilly, InitialChunkBonzo, TutorialChunk, configuration.GetMovingObstaclesSpeed);
	}

	/// <summary>
	/// Turns a percentage into pixels. For example, 10 percent of a 1920-pixel height gives
	/// 1920*10/100 = 192.
	/// </summary>
	private float CalculateScreenSwipePerSize(float screenPercentaje, float screenSize)
    {
        return screenSize*screenPercentaje/100;
    }

    public static void RestartGame()
    {
        SceneManager.LoadScene(ScenesConfiguration.Game.SceneName);
    }

    public static void GoHome()
    {
        SceneManager.LoadScene(ScenesConfiguration.Start.SceneName);
    }
}

public class UnityIdGameObjectMap : IdGameObjectMap
{
    /// <summary>
    /// Maps piece ids to scene objects. Map throws on a duplicate id through Dictionary.Add, while
    /// Unmap of an absent id does nothing.
    /// </summary>
    private readonly Dictionary<int, GameObject> map;

    public UnityIdGameObjectMap()
    {
        map = new Dictionary<int, GameObject>();
    }

    public void Map(int id, GameObject gameObject)
    {
        map.Add(id, gameObject);
    }

    public void Unmap(int id)
    {
        map.Remove(id);
    }

    public GameObject Get(int id)
    {
        return map[id];
    }

    /// <summary>
    /// Evaluated lazily, so an unmapped id throws only when the result is enumerated, not when
    /// GetMany is called.
    /// </summary>
    public IEnumerable<GameObject> GetMany(IEnumerable<int> ids)
    {
        return ids.Select(id => map[id]);
    }
}

public class UnityLandableDetection : LandableDetection
{
    private readonly Transform originTransform;

    public UnityLandableDetection(Transform origin)
    {
        originTransform = origin;
    }

    /// <summary>
    /// The ray reaches one unit below world height zero: from y = 5 it has length 6. A hit that is
    /// not a Landable, or no hit at all, returns 0.
    /// </summary>
    public float DetectLandable()
    {
        var ray = new Ray(originTransform.position, Vector3.down);
        RaycastHit hit;
        var rayLength = originTransform.position.y + 1.0f;
        if (Physics.Raycast(ray, out hit, rayLength) && hit.collider.transform.GetComponent<Landable>() != null)
        {
            return hit.point.y;
        }
        return 0;
    }

    /// <summary>
    /// The id is the hash code of the Landable component that the unbounded downward ray hits.
    /// Nothing is returned when the ray hits nothing or hits a collider without Landable.
    /// </summary>
    public Maybe<int> DetectObstacle()
    {
        var ray = new Ray(originTransform.position, Vector3.down);
        RaycastHit hit;
        var maxRange = float.MaxValue;
        if (Physics.Raycast(ray, out hit, maxRange))
        {
            var landable = hit.collider.transform.GetComponent<Landable>();
            return landable?.GetHashCode().ToMaybe() ?? Maybe<int>.Nothing;
        }
	    return Maybe<int>.Nothing;
    }
}

public class UnitySurroundings : Surroundings
{
	private const float RaySeparation = 3.0f;
	private readonly float rayLength;
	private Transform playerTransform;

	/// <summary>
	/// Offsets from the player position. The constructor multiplies them by the side separation:
	/// with 0.5, forward*3 becomes forward*1.5 and up+forward*3 becomes (0, 0.5, 1.5).
	/// </summary>
	private readonly Vector3[] origins = 
	{
		Vector3.forward * RaySeparation,
		Vector3.up + Vector3.forward * RaySeparation
	};

	/// <summary>
	/// Not rescaled by the constructor. These rays start level with the player and one unit below
	/// it.
	/// </summary>
	private readonly Vector3[] fallingOrigins =
	{
		Vector3.forward * RaySeparation,
		Vector3.down + Vector3.forward * RaySeparation
	};

	public UnitySurroundings(UnityIdGameObjectMap unityIdGameObjectMap, float rayLength, float sideRaySeparation, int playerId)
	{
		this.rayLength = rayLength;
		origins = origins.Select(v => v*sideRaySeparation).ToArray();
		playerTransform = unityIdGameObjectMap.Get(playerId).transform;
	}

	/// <summary>
	/// The multiplier scales the configured length. With rayLength 2 and a multiplier of 1.5, the
	/// rays reach 3 units to the right.
	/// </summary>
	public bool CheckRight(float lengthMultiplayer)
	{
		var hits = CastRays<ObstacleBehaviour>(playerTransform.position, origins, Vector3.right, rayLength*lengthMultiplayer);
		return hits.Any();
	}

	public bool CheckLeft(float lengthMultiplayer)
	{
		var hits = CastRays<ObstacleBehaviour>(playerTransform.position, origins, Vector3.left, rayLength*lengthMultiplayer);
		return hits.Any();
	}

	public bool CheckRightFall()
	{
		var hits = CastRays<ObstacleBehaviour>(playerTransform.position, fallingOrigins, Vector3.right, rayLength);
		return hits.Any();
	}

	public bool CheckLeftFall()
	{
		var hits = CastRays<ObstacleBehaviour>(playerTransform.position, fallingOrigins, Vector3.left, rayLength);
		return hits.Any();
	}

	/// <summary>
	/// Each offset is added to the player position and cast sideways. Hits are filtered to
	/// components of type T, and their Id values are returned, so Any() is true when at least one
	/// ray touches such an obstacle.
	/// </summary>
	private IEnumerable<int> CastRays<T>(Vector3 playerPosition, IEnumerable<Vector3> origins, Vector3 direction, float length) where T: Landable
	{
		return 
			origins
			.Select(baseOrigin => Raycast(baseOrigin+playerPosition, direction, length))
			.FilterComponentFromHits<T>()
			.Select(obstacle => obstacle.Id);
	}

	/// <summary>
	/// On a miss the returned hit keeps its default value with a null collider, and the filter step
	/// that follows must handle that case.
	/// </summary>
	private RaycastHit Raycast(Vector3 origin, Vector3 direction, float length)
	{
		RaycastHit hit;
		Physics.Raycast(origin, direction, out hit, length);
		return hit;
	}
}
}
