/*
 * Every frame casts a ray down from Anchor. On a hit within CheckDistance, it moves this object to
 * the hit point plus PositionOffset and scales it inversely with the distance. With no hit, the
 * shadow keeps its last position and size.
 */
using System;
using UniRx;
using UnityEngine;

namespace Garvotor.Seagulls.Generic
{
    public class ShadowBehaviour : MonoBehaviour
    {
        public Transform Anchor;
        public float CheckDistance, ScaleFactor;
        public Vector3 PositionOffset;
        public float MaxSize, MinSize;

        private void Start()
        {
            // TakeUntilDestroy ends the per-frame subscription together with this component.
            Observable.EveryUpdate()
                .TakeUntilDestroy(this)
                .Select(_ => DetectFloorBelow())
                .Where(floor => floor.FloorIsPresent)
                .Subscribe(floor => SetShadow(floor.HitInfo));
        }

        private FloorDetected DetectFloorBelow()
        {
            if (Physics.Raycast(Anchor.position, Vector3.down, out var hitInfo, CheckDistance))
            {
                return new FloorDetected { FloorIsPresent = true, HitInfo = hitInfo };
            }

            return new FloorDetected { FloorIsPresent = false, HitInfo = hitInfo };
        }

        private void SetShadow(RaycastHit hitInfo)
        {
            transform.position = hitInfo.point + PositionOffset;
            // The size is ScaleFactor divided by the distance, then clamped. For example,
            // ScaleFactor 2 at distance 4 gives 0.5 before MinSize and MaxSize apply.
            var newSize = ScaleFactor / hitInfo.distance;
            transform.localScale = Vector3.one * Mathf.Clamp(newSize, MinSize, MaxSize);
        }

        private struct FloorDetected
        {
            public bool FloorIsPresent { get; set; }
            public RaycastHit HitInfo { get; set; }
        }
    }
}
