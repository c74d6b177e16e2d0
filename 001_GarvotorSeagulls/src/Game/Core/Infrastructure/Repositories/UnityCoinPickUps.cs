/*
 * Keeps the on-screen coin pickups in step with the game's coin entities. AddInPlace takes an
 * object from a pool of 200, resets and tags it, records the entity by id, and registers the
 * object in the shared id-to-GameObject map. Remove, RemoveWithEffect and RemoveAll return objects
 * to the pool and drop both records, and they look the object up before Unmap because the map is
 * the only link from an id to its object. A doubleCoin flag, set by SetDoubleCoins and cleared by
 * SetSingleCoins, marks existing coins and each coin added while it is set. Removal switches an
 * object back to single before it can be reused.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Seagulls.Game.Core.Domain.Pieces.Coins;
using Garvotor.Seagulls.Game.Core.Domain.Services;
using Garvotor.Seagulls.Generic;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Core.Infrastructure.Repositories {
    public class UnityCoinPickUps : CoinPickUps, Repository<CoinPickUp> {

        const int PooledPickUps = 200;
        /// <summary>
        /// Degrees added to the spawn rotation after each coin, so consecutive coins face different
        /// ways.
        /// </summary>
        const float CoinRotationOffset = 15f;

        readonly UnityIdGameObjectMap unityIdGameObjectMap;
        readonly UnityPieceSpawner pieceSpawner;
        readonly UnityPool pool;
        readonly int playerId;
        readonly float zThreshold;
        readonly float attractSpeed;
        float coinRotation;
        bool doubleCoin;
        Delivery.Scene.PlayerEffects playerEffects;

        readonly Dictionary<int, CoinPickUp> coins;

        /// <summary>
        /// Looked up from the player's object on first use and cached afterwards, so the player id
        /// must already be mapped by the first removal with effect.
        /// </summary>
        Delivery.Scene.PlayerEffects PlayerEffects =>
            playerEffects ?? (playerEffects = unityIdGameObjectMap.Get(playerId).GetComponent<Delivery.Scene.PlayerEffects>());

        public UnityCoinPickUps(GameObject prefab, UnityIdGameObjectMap unityIdGameObjectMap, UnityPieceSpawner pieceSpawner,
            int playerId, float zThreshold, float attractSpeed) {
            this.unityIdGameObjectMap = unityIdGameObjectMap;
            this.pieceSpawner = pieceSpawner;
            this.playerId = playerId;
            this.zThreshold = zThreshold;
            this.attractSpeed = attractSpeed;
            pool = new UnityPool(prefab, PooledPickUps);
            coins = new Dictionary<int, CoinPickUp>();
        }

        public void AttractNearbyCoins() {
            var player = unityIdGameObjectMap.Get(playerId).transform;
            foreach (var coinId in coins.Keys) {
                var coin = unityIdGameObjectMap.Get(coinId).transform;
                // Only coins whose z lies strictly between -zThreshold and zThreshold are pulled.
                // With attractSpeed 0.1, each call moves a coin 10% of its remaining distance
                // toward the player.
                if (zThreshold > coin.position.z && coin.position.z > -zThreshold) {
                    coin.position = Vector3.Lerp(coin.position, player.position, attractSpeed);
                }
            }
        }

        public void Add(int id, CoinPickUp coin) { }

        public void AddInPlace(CoinPickUp entity) {
            var coin = pool.Spawn();
            // Configure first resets the object's position and rotation to identity, so Rotate
            // below turns it from a known start and not from the pooled object's old rotation.
            Configure(coin, entity);
            // Dictionary.Add throws if the id is already present, so entity ids must be unique
            // among live coins.
            coins.Add(entity.Id, entity);
            unityIdGameObjectMap.Map(entity.Id, coin);
            Rotate(coin);
            var position = UnityCommonOperations.Coordinate3DToVector3(entity.Position);
            coin.transform.position = position;
            if (doubleCoin)
                coin.GetComponent<CoinPickUpBehaviour>().SetDoubleCoin();
        }

        void Rotate(GameObject coin) {
            coin.transform.Rotate(Vector3.up, coinRotation);
            // The angle steps 0, 15, …, 360, 375 and then wraps to 0, because the reset happens
            // only once the value exceeds 360.
            coinRotation = coinRotation > 360f ? 0 : coinRotation + CoinRotationOffset;
        }

        public void Remove(int id) {
            pool.Despawn(unityIdGameObjectMap.Get(id));
            coins.Remove(id);
            // Resets the object to single so a later spawn from the pool does not inherit the
            // double-coin look; AddInPlace sets it to double again if the flag is on.
            unityIdGameObjectMap.Get(id).GetComponent<CoinPickUpBehaviour>().SetSingleCoin();
            unityIdGameObjectMap.Unmap(id);
        }

        public void RemoveWithEffect(int id) {
            Remove(id);
            PlayerEffects.PlayCoin();
        }

        public void RemoveAll() {
            foreach (var coinId in coins.Select(x => x.Key).ToList()) {
                pool.Despawn(unityIdGameObjectMap.Get(coinId));
                unityIdGameObjectMap.Get(coinId).GetComponent<CoinPickUpBehaviour>().SetSingleCoin();
                unityIdGameObjectMap.Unmap(coinId);
            }

            coins.Clear();
        }

        public CoinPickUp Get(int id) {
            // An unknown id returns the default value instead of throwing.
            coins.TryGetValue(id, out var coin);
            return coin;
        }

        void Configure(GameObject pickUp, CoinPickUp entity) {
            pieceSpawner.PutInPlace(pickUp);
            pickUp.GetComponent<CoinPickUpBehaviour>().Id = entity.Id;
        }

        public void SetDoubleCoins() {
            doubleCoin = true;
            foreach (var coinId in coins.Keys) {
                var coin = unityIdGameObjectMap.Get(coinId);
                coin.GetComponent<CoinPickUpBehaviour>().SetDoubleCoin();
            }
        }

        public void SetSingleCoins() {
            doubleCoin = false;
            foreach (var coinId in coins.Keys) {
                var coin = unityIdGameObjectMap.Get(coinId);
                coin.GetComponent<CoinPickUpBehaviour>().SetSingleCoin();
            }
        }
    }
}
