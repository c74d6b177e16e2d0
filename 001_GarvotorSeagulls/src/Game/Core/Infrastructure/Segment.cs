/*
 * Value pair of points whose Magnitude is the straight-line distance between them.
 */
using UnityEngine;

namespace Garvotor.Seagulls.Game.Core.Infrastructure {
    struct Segment {

        public Vector3 PointA;
        public Vector3 PointB;

        public Segment(Vector3 a, Vector3 b) {
            PointA = a;
            PointB = b;
        }

        public float Magnitude => Vector3.Distance(PointA, PointB);
    }
}
