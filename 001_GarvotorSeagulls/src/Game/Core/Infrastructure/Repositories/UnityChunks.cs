/*
 * Keeps the level's chunks: each domain Chunk added here gets a scene object, spawned from a pool
 * or taken from a single instance, placed right after the last chunk along z and mapped to the
 * chunk's id in unityIdGameObjectMap. Regular chunks come from pools grouped by family and
 * difficulty, which the constructor builds once. After placement, the object's coin paths and its
 * character and power-up spawn points are read back into the domain Chunk, and its moving
 * obstacles are started with the stored timeline and the latest level speed. SetTimeline should be
 * called before regular chunks are added, since the timeline field is null until then. Remove
 * undoes the mapping and then despawns, hides or destroys the object, depending on how it was
 * made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using Garvotor.Seagulls.Game.Core.Domain.Services;
using Garvotor.Seagulls.Game.Delivery.Entities;
using Garvotor.Seagulls.Generic;
using UniRx;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Core.Infrastructure.Repositories
{
    public class UnityChunks : Chunks, Repository<Chunk>
    {
        /// <summary>
        /// Domain chunks in the order they were added; the last one is the anchor for placing the
        /// next chunk.
        /// </summary>
        private readonly List<Chunk> chunks = new List<Chunk>();
        /// <summary>
        /// Pool each pooled chunk id was spawned from, used by Remove to despawn into the right
        /// pool; ids of single instances never appear here.
        /// </summary>
        private readonly Dictionary<int, UnityPool> chunkIdPoolPair = new Dictionary<int, UnityPool>();
        private readonly Dictionary<ChunkDifficulty, List<UnityPool>> willyChunkPools = new Dictionary<ChunkDifficulty, List<UnityPool>>();
        private readonly Dictionary<ChunkDifficulty, List<UnityPool>> bonzoChunkPools = new Dictionary<ChunkDifficulty, List<UnityPool>>();
        private readonly IEnumerable<GameObject> willyPrefabs;
        private readonly IEnumerable<GameObject> bonzoPrefabs;
        private readonly IEnumerable<GameObject> tutorialBonzoPrefabs;
        private readonly GameObject tutorialPrefab;
        private readonly float movingObstacleSpeed;
        private readonly UnityIdGameObjectMap unityIdGameObjectMap;
        private readonly Transform levelContainer;
        private UnityPool initialChunkPoolWilly;
        private UnityPool initialChunkPoolBonzo;
        private ChunkBehaviour tutorialChunk;
        private IObservable<float> timeline;
        /// <summary>
        /// Index into tutorialBonzoPrefabs of the next tutorial Bonzo chunk; it only ever grows.
        /// </summary>
        private int bonzoTutorialOrder;
        /// <summary>
        /// Static, so the last regular pick is shared by every instance and by both families.
        /// </summary>
        private static UnityPool previousChunk;

        private Vector3 initialPosition = Vector3.zero;
        /// <summary>
        /// Speed handed to moving obstacles; it stays -8 until the observable given to
        /// SetLevelSpeed emits.
        /// </summary>
        private float currentSpeed = -8f;

        public UnityChunks(
            UnityIdGameObjectMap unityIdGameObjectMap,
            Transform levelContainer,
            IEnumerable<GameObject> willyChunkPrefabs,
            IEnumerable<GameObject> bonzoChunkPrefabs,
            IEnumerable<GameObject> tutorialBonzoChunks,
            GameObject initialChunkWilly,
            GameObject initialChunkBonzo,
            GameObject tutorialChunk,
            float movingObstacleSpeed
        )
        {
            this.levelContainer = levelContainer;
            this.unityIdGameObjectMap = unityIdGameObjectMap;
            this.movingObstacleSpeed = movingObstacleSpeed;
            willyPrefabs = willyChunkPrefabs;
            bonzoPrefabs = bonzoChunkPrefabs;
            tutorialPrefab = tutorialChunk;
            tutorialBonzoPrefabs = tutorialBonzoChunks;
            LoadChunks(initialChunkWilly, initialChunkBonzo);
        }

        /// <summary>
        /// Returns a copy, so callers can't change the internal list.
        /// </summary>
        public IEnumerable<Chunk> GetAll => chunks.ToList();

        public string CurrentChunkInPlay
        {
            get
            {
                // Looks up the objects of all registered chunks and takes the one nearest the
                // world origin.
                var closest = unityIdGameObjectMap.GetMany(chunks.Select(c => c.Id)).OrderBy(c => Vector3.Distance(c.transform.position, Vector3.zero)).FirstOrDefault();
                // Unity appends (Clone) to the names of instantiated objects, so it is stripped to
                // leave the prefab name.
                return closest != null ? closest.name.Replace("(Clone)", string.Empty) : "NO CHUNK";
            }
        }

        /// <summary>
        /// Returns null when no chunk has this id.
        /// </summary>
        public Chunk Get(int id) => chunks.FirstOrDefault(x => x.Id == id);

        public void Remove(int id)
        {
            // The object is fetched before Unmap drops the id from the map; chunks.First throws if
            // the id was never added.
            var chunk = unityIdGameObjectMap.Get(id).GetComponent<ChunkBehaviour>();
            unityIdGameObjectMap.Unmap(id);
            chunks.Remove(chunks.First(x => x.Id == id));
            // Only pooled chunks have a pool entry. Of the single instances, the tutorial chunk is
            // reused and only hidden, and a tutorial Bonzo chunk, made anew each time, is destroyed.
            if (chunkIdPoolPair.ContainsKey(id)) chunkIdPoolPair[id].Despawn(chunk.gameObject);
            else if (chunk == tutorialChunk) chunk.gameObject.SetActive(false);
            else UnityEngine.Object.Destroy(chunk.gameObject);
        }

        public void Reset()
        {
            // Only the spot for the first chunk is restored; registered chunks, pools and the
            // tutorial order are kept.
            initialPosition = Vector3.zero;
        }

        public void SetTimeline(IObservable<float> timeline)
        {
            this.timeline = timeline;
        }

        public void SetLevelSpeed(IObservable<Domain.Movement.SpeedIncreasedMessage> levelSpeeds)
        {
            // Each emitted message replaces currentSpeed, which later Add calls pass to moving
            // obstacles.
            levelSpeeds.Subscribe(m => currentSpeed = m.CurrentSpeed);
        }

        public void Add(int id, Chunk chunk)
        {
            var pool = ChoosePool(chunk, chunk.Type);
            var chunkToAdd = pool.Spawn<ChunkBehaviour>();
            // The position is computed before AddPooledChunk appends this chunk, so LastChunk
            // still returns the previous chunk rather than this one.
            PlaceInScene(chunkToAdd, PlaceChunk(chunkToAdd));
            AddPooledChunk(id, chunk, chunkToAdd.gameObject, pool);
            // These reads come after PlaceInScene, so spawn points sit at their placed positions;
            // the resulting sequences are lazy, so positions are read when a consumer enumerates
            // them.
            PlaceCoins(chunkToAdd, chunk);
            PlaceCharacterPickups(chunkToAdd, chunk);
            PlacePowerUpPickups(chunkToAdd, chunk);
            InitializeMovingObstacles(chunkToAdd);
        }

        public Chunk AddRegular(Chunk chunk)
        {
            Add(chunk.Id, chunk);
            return Get(chunk.Id);
        }

        public Chunk AddInitial(Chunk chunk)
        {
            switch (chunk.Type)
            {
                case ChunkType.InitialBonzo: return AddInitialBonzo(chunk);
                case ChunkType.InitialWilly: return AddInitialWilly(chunk);
                // Any other type is returned unchanged, and nothing is spawned or registered.
                default: return chunk;
            }
        }

        public Chunk AddTutorial(Chunk chunk)
        {
            // The single tutorial instance made in LoadChunks is reused; AddSingleChunk
            // reactivates it.
            var chunkPosition = PlaceChunk(tutorialChunk);
            PlaceInScene(tutorialChunk, chunkPosition);
            AddSingleChunk(chunk.Id, chunk, tutorialChunk);
            return chunk;
        }

        public Chunk AddTutorialBonzo(Chunk chunk)
        {
            var tutorialBonzos = tutorialBonzoPrefabs.ToArray();
            // Each call instantiates the next tutorial Bonzo prefab in order; a call after the
            // last one throws IndexOutOfRangeException.
            var bonzoTutorialInstance = InitializeSinglePrefab(tutorialBonzos[bonzoTutorialOrder]);
            var bonzoTutorialChunk = bonzoTutorialInstance.GetComponent<ChunkBehaviour>();
            var chunkPosition = PlaceChunk(bonzoTutorialChunk);
            // Only coins are read for this chunk; pickups, power-ups and moving obstacles are not
            // set up.
            PlaceCoins(bonzoTutorialChunk, chunk);
            PlaceInScene(bonzoTutorialChunk, chunkPosition);
            AddSingleChunk(chunk.Id, chunk, bonzoTutorialChunk);
            bonzoTutorialOrder++;
            return chunk;
        }

        private Chunk AddInitialWilly(Chunk chunk)
        {
            var chunkToAdd = initialChunkPoolWilly.Spawn<ChunkBehaviour>();
            var position = PlaceChunk(chunkToAdd);
            PlaceInScene(chunkToAdd, position);
            // Initial chunks get no coins, pickups or moving obstacle setup.
            AddPooledChunk(chunk.Id, chunk, chunkToAdd.gameObject, initialChunkPoolWilly);
            return chunk;
        }

        private Chunk AddInitialBonzo(Chunk chunk)
        {
            var chunkToAdd = initialChunkPoolBonzo.Spawn<ChunkBehaviour>();
            var position = PlaceChunk(chunkToAdd);
            PlaceInScene(chunkToAdd, position);
            AddPooledChunk(chunk.Id, chunk, chunkToAdd.gameObject, initialChunkPoolBonzo);
            return chunk;
        }

        private UnityPool ChoosePool(Chunk chunk, ChunkType type)
        {
            return ChoosePoolForDifficulty(chunk.Difficulty, ChoosePoolFamilyForType(type));
        }

        private UnityPool ChoosePoolForDifficulty(ChunkDifficulty difficulty, Dictionary<ChunkDifficulty, List<UnityPool>> poolFamily)
        {
            // With two or more pools at this difficulty, one is picked from them. With one or
            // none, the pick comes from every pool of the family: for example, one Medium pool
            // next to two Easy ones gives three candidates.
            return poolFamily[difficulty].Count > 1 ? ChoseChunk(difficulty, poolFamily) : ChoseChunkDesignerMode(poolFamily);
        }

        private static UnityPool ChoseChunk(ChunkDifficulty difficulty, Dictionary<ChunkDifficulty, List<UnityPool>> poolFamily)
        {
            // The pick is stored in previousChunk and passed as the exclusion argument on the next
            // call.
            return previousChunk = poolFamily[difficulty].PickOneExcluding(previousChunk);
        }

        private static UnityPool ChoseChunkDesignerMode(Dictionary<ChunkDifficulty, List<UnityPool>> poolFamily)
        {
            return poolFamily.SelectMany(x => x.Value).ToArray().PickOne();
        }

        private Dictionary<ChunkDifficulty, List<UnityPool>> ChoosePoolFamilyForType(ChunkType type)
        {
            // Any type other than Willy, including Bonzo, uses the Bonzo pools.
            return type == ChunkType.Willy ? willyChunkPools : bonzoChunkPools;
        }

        private static PickupSpawn PickupCreated(PickupType pickupType, Vector3 spawnPosition, int chance)
        {
            return new PickupSpawn(pickupType, spawnPosition.Vector3ToCoordinate3D(), chance);
        }

        private static PickupSpawn PowerUpPickupCreated(PickupType pickupType, PowerUpType[] powerUpTypes, Vector3 spawnPosition, int chance)
        {
            return new PickupSpawn(pickupType, powerUpTypes, spawnPosition.Vector3ToCoordinate3D(), chance);
        }

        private void PlaceInScene(ChunkBehaviour chunkToAdd, Vector3 position)
        {
            chunkToAdd.transform.position = position;
            // SetParent keeps world position by default, so the position set above survives
            // parenting.
            chunkToAdd.transform.SetParent(levelContainer);
        }
        
        private void AddSingleChunk(int id, Chunk item, ChunkBehaviour chunk)
        {        
            chunk.Id = id;
            unityIdGameObjectMap.Map(id, chunk.gameObject);
            chunks.Add(item);
            chunk.gameObject.SetActive(true);
        }
        
        private void AddPooledChunk(int id, Chunk item, GameObject chunk, UnityPool pool)
        {
            chunk.GetComponent<ChunkBehaviour>().Id = id;
            unityIdGameObjectMap.Map(id, chunk);
            chunks.Add(item);
            // Only the first pool recorded for an id is kept, and entries stay after Remove.
            if (!chunkIdPoolPair.ContainsKey(id)) chunkIdPoolPair.Add(id, pool);
        }

        private Vector3 PlaceChunk(ChunkBehaviour chunk)
        {
            // The first chunk goes to initialPosition; later ones go right after the last added
            // chunk.
            return chunks.Any() ? PlaceChunkAfter(chunk, LastChunk()) : initialPosition;
        }

        private ChunkBehaviour LastChunk()
        {
            return unityIdGameObjectMap.Get(chunks.Last().Id).GetComponent<ChunkBehaviour>();
        }
        
        private void InitializeMovingObstacles(ChunkBehaviour chunk)
        {
            var movingObstacles = chunk.GetComponentsInChildren<MovingHorizontalObstacle>();
            // Each obstacle gets the timeline, the configured obstacle speed and the level speed
            // as it stands now; later speed changes are not pushed here.
            foreach (var movingObstacle in movingObstacles) movingObstacle.Initialize(timeline, movingObstacleSpeed, currentSpeed);
        }
        
        private void LoadChunks(GameObject initialChunkWilly, GameObject initialChunkBonzo)
        {
            InitializePool(willyChunkPools, willyPrefabs);
            InitializePool(bonzoChunkPools, bonzoPrefabs);
            initialChunkPoolWilly = new UnityPool(initialChunkWilly, 1);
            initialChunkPoolBonzo = new UnityPool(initialChunkBonzo, 1);
            // The tutorial chunk is instantiated once, inactive, and reused by AddTutorial.
            tutorialChunk = InitializeSinglePrefab(tutorialPrefab);
        }

        private static Vector3 PlaceChunkAfter(ChunkBehaviour chunkToAdd, ChunkBehaviour lastChunk)
        {
            // Treats positions as chunk centres and offsets along z by half of each length. For
            // example, last at z 20 with length 30 and new length 10 gives z 40, so the two meet
            // at z 35.
            return lastChunk.transform.position + new Vector3(0f, 0f, lastChunk.Length / 2f + chunkToAdd.Length / 2f);
        }
        
        private static void PlaceCoins(ChunkBehaviour chunkBehaviour, Chunk chunk)
        {
            var coinPaths = chunkBehaviour.GetComponentsInChildren<CoinPath>();
            var coinSpawnPositions = coinPaths.SelectMany(coinPath => coinPath.CoinSpawnPositions());
            // Coordinates are copied component by component; the Select is lazy, so
            // CoinSpawnPositions runs when CoinPositions is enumerated.
            chunk.CoinPositions = coinSpawnPositions.Select(v => new Domain.Coordinate3D(v.x, v.y, v.z));

        }

        private static void PlaceCharacterPickups(ChunkBehaviour chunkBehaviour, Chunk chunk)
        {
            var spawnPoints = chunkBehaviour.GetComponentsInChildren<CharacterSpawnPoint>();
            // Each spawn point yields a Character pickup at its world position with its own
            // chance.
            chunk.Pickups = spawnPoints.Select(characterSpawnPoint => PickupCreated(PickupType.Character, characterSpawnPoint.transform.position, characterSpawnPoint.Chance));
        }
        
        private static void PlacePowerUpPickups(ChunkBehaviour chunkBehaviour, Chunk chunk)
        {
            var spawnPoints = chunkBehaviour.GetComponentsInChildren<PowerUpSpawnPoint>();
            chunk.PowerUps = spawnPoints.Select(powerUpSpawnPoint => PowerUpPickupCreated(
                PickupType.Powerup,
                powerUpSpawnPoint.PossiblePickups ,
                powerUpSpawnPoint.transform.position,
                powerUpSpawnPoint.Chance
            ));
        }

        private static ChunkBehaviour InitializeSinglePrefab(GameObject prefab)
        {
            var chunk = UnityEngine.Object.Instantiate(prefab.GetComponent<ChunkBehaviour>());
            // Kept inactive until AddSingleChunk activates it.
            chunk.gameObject.SetActive(false);
            return chunk;
        }

        private static void InitializePool(Dictionary<ChunkDifficulty, List<UnityPool>> chunkPools, IEnumerable<GameObject> prefabs)
        {
            // Every family gets Easy, Medium and Hard lists, possibly empty, so lookups by these
            // difficulties don't fail; a prefab with any other difficulty throws
            // KeyNotFoundException.
            chunkPools.Add(ChunkDifficulty.Easy, new List<UnityPool>());
            chunkPools.Add(ChunkDifficulty.Medium, new List<UnityPool>());
            chunkPools.Add(ChunkDifficulty.Hard, new List<UnityPool>());
            foreach (var prefab in prefabs)
            {
                // The prefab's own ChunkBehaviour decides which difficulty list its pool joins.
                var chunk = prefab.GetComponent<ChunkBehaviour>();
                chunkPools[chunk.Difficulty].Add(new UnityPool(prefab, 2));
            }
        }
    }
}
