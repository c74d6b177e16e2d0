/*
 * Each frame moves the object a LerpFactor fraction of the remaining distance to TargetToFollow;
 * 0.1 closes 10% of the gap per frame.
 */
using UnityEngine;

namespace Garvotor.Seagulls.Generic
{
    public class CameraSmoothFollow : MonoBehaviour
    {
        public Transform TargetToFollow;
        public Transform TargetToView;
        public float LerpFactor;

        private void Update()
        {
            transform.position = Vector3.Lerp(transform.position, TargetToFollow.position, LerpFactor);
        }
    }
}
