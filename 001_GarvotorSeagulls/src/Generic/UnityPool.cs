/*
 * Wraps Pool for GameObjects. Instances come from the prefab and start inactive; Spawn activates
 * them, and Despawn deactivates them before they are queued again.
 */
using System;
using UnityEngine;

namespace Garvotor.Seagulls.Generic
{
    public class UnityPool
    {
        private readonly GameObject prefab;
        private readonly Pool<GameObject> pool;
        private readonly Action<GameObject> onSpawn;
        private readonly Action<GameObject> onDespawn;

        public UnityPool(GameObject prefab, int pooledElements)
        {
            this.prefab = prefab;
            onSpawn = ActivateElement;
            onDespawn = DeactivateElement;
            // Creates pooledElements inactive instances right away through Create.
            pool = new Pool<GameObject>(Create, UnityEngine.Object.Destroy, pooledElements);
        }

        public GameObject Spawn()
        {
            GameObject spawned = pool.Spawn();
            ActivateElement(spawned);
            onSpawn.Invoke(spawned);

            return spawned;
        }

        /// <summary>
        /// If the prefab has no T, GetComponent yields null, yet the object is still active and out
        /// of the pool.
        /// </summary>
        public T Spawn<T>() where T : Component => Spawn().GetComponent<T>();

        public void Despawn(GameObject element) => pool.Despawn(element, onDespawn);

        /// <summary>
        /// New instances are deactivated on creation, so objects made up front and objects made on
        /// demand both stay hidden until Spawn activates them.
        /// </summary>
        private GameObject Create()
        {
            var element = UnityEngine.Object.Instantiate(prefab);
            DeactivateElement(element);
            return element;
        }

        private static void ActivateElement(GameObject element) => element.SetActive(true);

        private static void DeactivateElement(GameObject element) => element.SetActive(false);
    }
}
