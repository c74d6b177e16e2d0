/*
 * Tracks character pickups by id and shows each one as a pooled GameObject. AddInPlace takes an
 * object from a pool built from the prefab with BonzoPickUpBehaviour, stamps the entity's Id on
 * it, records the entity and maps the id to the object. Remove and RemoveAll reverse these steps
 * through the same map.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Garvotor.Seagulls.Generic;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using Garvotor.Seagulls.Game.Core.Domain.Services;
using Garvotor.Seagulls.Game.Delivery.Scene;

namespace Garvotor.Seagulls.Game.Core.Infrastructure.Repositories
{
    public class UnityCharacterPickUps : CharacterPickUps
    {
        private const int PooledPickUps = 4;
        
        private readonly Dictionary<int, CharacterPickUp> pickups = new Dictionary<int, CharacterPickUp>();
        private readonly UnityIdGameObjectMap unityIdGameObjectMap;
        private readonly UnityPieceSpawner pieceSpawner;
        private readonly UnityPool bonzoPool;

        private PlayerEffects playerEffects;
        private float coinRotation;
        
        public UnityCharacterPickUps(GameObject[] characterPickUpPrefabs, 
            UnityIdGameObjectMap unityIdGameObjectMap, 
            UnityPieceSpawner pieceSpawner)
        {
            this.unityIdGameObjectMap = unityIdGameObjectMap;
            this.pieceSpawner = pieceSpawner;

            // First throws if no prefab has a BonzoPickUpBehaviour; PooledPickUps, 4, is passed as
            // the pool's size argument.
            bonzoPool = new UnityPool(
                characterPickUpPrefabs.First(pf => pf.GetComponent<BonzoPickUpBehaviour>() != null), 
                PooledPickUps);
        }
        
        public void Add(int id, CharacterPickUp pickUp) { }
        
        public void Remove(int id)
        {
            // The object is looked up before Unmap, because the map is this class's only link from
            // id to GameObject.
            bonzoPool.Despawn(unityIdGameObjectMap.Get(id));
            pickups.Remove(id);
            unityIdGameObjectMap.Unmap(id);
        }

        public CharacterPickUp Get(int id)
        {
            // Returns null for an unknown id, because TryGetValue leaves the default value.
            pickups.TryGetValue(id, out var pickUp);
            return pickUp;
        }
        
        public void AddInPlace(int id, CharacterPickUp entity, Coordinate3D coordinate)
        {
            var unityPickUp = bonzoPool.Spawn();
            Configure(unityPickUp, entity);
            // A duplicate id throws here, after the pooled object has already been spawned and
            // configured.
            pickups.Add(id, entity);
            unityIdGameObjectMap.Map(id, unityPickUp);
            var worldSpacePosition = UnityCommonOperations.Coordinate3DToVector3(coordinate);
            unityPickUp.transform.position = worldSpacePosition;
        }
        
        private void Configure(GameObject pickUp, CharacterPickUp entity)
        {
            pieceSpawner.PutInPlace(pickUp);
            pickUp.GetComponent<BonzoPickUpBehaviour>().Id = entity.Id;
        }

        public void RemoveAll()
        {
            foreach (var id in pickups.Select(x => x.Key))
            {
                bonzoPool.Despawn(unityIdGameObjectMap.Get(id));
                unityIdGameObjectMap.Unmap(id);
            }
            // Clearing after the loop avoids changing the dictionary while its keys are being
            // enumerated.
            pickups.Clear();
        }
    }
}
