/*
 * Checks every frame, until the component is destroyed, whether the object's world z has dropped
 * below ZBound, and destroys the object once it has.
 */
using UniRx;
using UnityEngine;

namespace Garvotor.Seagulls.Generic
{
    public class DestroyOnExitScene : MonoBehaviour
    {
        public float ZBound;

        private void Start()
        {
            Observable.EveryUpdate().TakeUntilDestroy(this).Subscribe(_ => { DestroyOnBoundReached(); });
        }

        private void DestroyOnBoundReached()
        {
            if (transform.position.z < ZBound)
                Destroy(gameObject);
        }
    }
}
