/*
 * Destroys its GameObject LifeTime seconds after the component starts.
 */
using UnityEngine;

namespace Garvotor.Seagulls.Generic
{
    public class AutoDispose : MonoBehaviour
    {
        public float LifeTime;
        
        private void Start()
        {
            Destroy(gameObject, LifeTime);
        }
    }
}
