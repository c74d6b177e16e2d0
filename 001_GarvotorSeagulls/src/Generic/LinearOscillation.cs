/*
 * Moves an object back and forth along OscillationAxis around its starting local position,
 * offsetting it by OscillatorFactor times the sine of a growing angle.
 */
using UniRx;
using UnityEngine;

namespace Garvotor.Seagulls.Generic
{
    public class LinearOscillation : MonoBehaviour
    {
        public float OscillatorFactor;
        public float OscillatorFrequency;
        public Vector3 OscillationAxis;

        private float angle;
        private Vector3 originalPosition;

        private void Start()
        {
            originalPosition = transform.localPosition;
            Observable.EveryUpdate().TakeUntilDestroy(this).Subscribe(_ => { Oscillate(); });
        }

        private void Oscillate()
        {
            var amount = OscillatorFactor * Mathf.Sin(angle);
            transform.localPosition = originalPosition + OscillationAxis * amount;
            // The angle advances in radians per frame, not per second; e.g. a frequency of 0.1
            // gives one full cycle in about 63 frames.
            angle += OscillatorFrequency;
        }
    }
}
