/*
 * Spins its object each frame by Axis times Speed degrees, so the rate is per frame rather than
 * per second; InvertRotationAxis reverses the direction.
 */
using UnityEngine;

namespace Garvotor.Seagulls.Generic
{
    public class AutoRotate : MonoBehaviour
    {
        public float Speed;
        public Vector3 Axis;

        private void Update()
        {
            transform.Rotate(Axis * Speed);
        }

        public void SetAxis(Vector3 axis)
        {
            Axis = axis;
        }

        public void InvertRotationAxis()
        {
            Axis *= -1;
        }
    }
}
