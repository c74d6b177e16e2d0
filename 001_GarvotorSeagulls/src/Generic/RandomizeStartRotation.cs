/*
 * On start, rotates the object by Axis times a random 0 to 360.
 */
using UnityEngine;

namespace Garvotor.Seagulls.Generic
{
    public class RandomizeStartRotation : MonoBehaviour
    {
        public Vector3 Axis;

        private void Start() => transform.Rotate(Axis * Random.Range(0f, 360f));
    }
}
