/*
 * Keeps power-up pickups on screen in step with their entities, using one pool of four objects for
 * each kind. AddInPlace picks the pool from the requested PowerUpType, resets and tags the object,
 * and records it under the given id in its dictionary and in the shared id-to-GameObject map.
 * Removal reads the kind back from the object's PickupBehaviour to choose the pool, so
 * DespawnFromPool must run while the id is still mapped, which is why Unmap comes after it in
 * Remove and RemoveAll. RemoveWithEffect also plays the player's pickup effect.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using Garvotor.Seagulls.Game.Core.Domain.Services;
using Garvotor.Seagulls.Generic;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Core.Infrastructure.Repositories {
    public class UnityPowerUpsPickUps : PowerUpPickUps, Repository<PowerUpPickUp> {

        const int PooledPowerUps = 4;

        readonly UnityIdGameObjectMap unityIdGameObjectMap;
        readonly UnityPieceSpawner pieceSpawner;
        readonly UnityPool bootsPool;
        readonly UnityPool doubleCoinsPool;
        readonly UnityPool magnetPool;
        readonly UnityPool doubleGoalScorePool;
        readonly int playerId;
        Delivery.Scene.PlayerEffects playerEffects;

        readonly Dictionary<int, PowerUpPickUp> pickups;

        /// <summary>
        /// Fetched from the player's object on first use and cached afterwards.
        /// </summary>
        Delivery.Scene.PlayerEffects PlayerEffects =>
            playerEffects ?? (playerEffects = unityIdGameObjectMap.Get(playerId).GetComponent<Delivery.Scene.PlayerEffects>());

        public UnityPowerUpsPickUps(GameObject[] powerUpPickUpPrefabs, UnityIdGameObjectMap unityIdGameObjectMap, UnityPieceSpawner pieceSpawner,
            int playerId) {
            this.playerId = playerId;
            this.unityIdGameObjectMap = unityIdGameObjectMap;
            this.pieceSpawner = pieceSpawner;
            // Each pool's prefab is the first array entry that carries that kind's behaviour
            // component. First throws InvalidOperationException when no entry does, so the array
            // must hold all four kinds.
            bootsPool = new UnityPool(powerUpPickUpPrefabs.First(pf => pf.GetComponent<BootsPickUpBehaviour>() != null), PooledPowerUps);
            doubleCoinsPool =
                new UnityPool(powerUpPickUpPrefabs.First(pf => pf.GetComponent<DoubleCoinsPickupBehaviour>() != null), PooledPowerUps);
            magnetPool =
                new UnityPool(powerUpPickUpPrefabs.First(pf => pf.GetComponent<MagnetPickupBehaviour>() != null), PooledPowerUps);
            doubleGoalScorePool = new UnityPool(
                powerUpPickUpPrefabs.First(pf => pf.GetComponent<DoubleGoalScorePickupBehaviour>() != null), PooledPowerUps);
            pickups = new Dictionary<int, PowerUpPickUp>();
        }

        public void Add(int id, PowerUpPickUp powerUp) { }

        public void Remove(int id) {
            DespawnFromPool(id);
            pickups.Remove(id);
            unityIdGameObjectMap.Unmap(id);
        }

        public void RemoveWithEffect(int id) {
            Remove(id);
            PlayerEffects.PlayPickupEffect();
        }

        public PowerUpPickUp Get(int id) {
            // Returns the default value for an unknown id instead of throwing.
            pickups.TryGetValue(id, out var powerUp);
            return powerUp;
        }

        public void AddInPlace(int id, PowerUpPickUp entity, Coordinate3D coordinate, PowerUpType type) {
            GameObject pickUp;
            // Any type outside the four listed cases falls back to the boots pool.
            switch (type) {
                case PowerUpType.Boots:
                    pickUp = bootsPool.Spawn();
                    break;
                case PowerUpType.DoubleCoins:
                    pickUp = doubleCoinsPool.Spawn();
                    break;
                case PowerUpType.CoinMagnet:
                    pickUp = magnetPool.Spawn();
                    break;
                case PowerUpType.DoubleGoalScore:
                    pickUp = doubleGoalScorePool.Spawn();
                    break;
                default:
                    pickUp = bootsPool.Spawn();
                    break;
            }

            Configure(pickUp, entity);
            // The dictionary and the map are keyed by the id argument, while Configure writes
            // entity.Id onto the behaviour. Dictionary.Add throws if id is already present.
            pickups.Add(id, entity);
            unityIdGameObjectMap.Map(id, pickUp);
            var position = UnityCommonOperations.Coordinate3DToVector3(coordinate);
            pickUp.transform.position = position;
        }

        /// <summary>
        /// Each object goes back to the pool of its own kind.
        /// </summary>
        public void RemoveAll() {
            foreach (var pickUpId in pickups.Select(x => x.Key).ToList()) {
                DespawnFromPool(pickUpId);
                unityIdGameObjectMap.Unmap(pickUpId);
            }

            pickups.Clear();
        }

        void Configure(GameObject pickUp, PowerUpPickUp entity) {
            pieceSpawner.PutInPlace(pickUp);
            pickUp.GetComponent<PickupBehaviour>().Id = entity.Id;
        }

        void DespawnFromPool(int id) {
            // The kind comes from the object's own PickupBehaviour, which uses a separate enum
            // from PowerUpType. A kind matching none of the four cases despawns nothing.
            switch (unityIdGameObjectMap.Get(id).GetComponent<PickupBehaviour>().GetPickupType()) {
                case PickupType.Boots:
                    bootsPool.Despawn(unityIdGameObjectMap.Get(id));
                    break;
                case PickupType.DoubleCoins:
                    doubleCoinsPool.Despawn(unityIdGameObjectMap.Get(id));
                    break;
                case PickupType.Magnet:
                    magnetPool.Despawn(unityIdGameObjectMap.Get(id));
                    break;
                case PickupType.DoubleGoals:
                    doubleGoalScorePool.Despawn(unityIdGameObjectMap.Get(id));
                    break;
            }
        }
    }
}
