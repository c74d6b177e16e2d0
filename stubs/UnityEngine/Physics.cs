// Stand-in for the Unity engine (UnityEngine): colliders and ray casts against box colliders as axis-aligned boxes.
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
    }

    /// <summary>An axis-aligned box of the given size around the transform's world position plus center; scale is ignored.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = Vector3.one;
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; set; }

        public Vector3 direction { get; set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }

        public float distance { get; set; }

        public Collider collider { get; set; }

        /// <summary>
        /// This is always the collider's own transform, unlike Unity, which gives the attached
        /// Rigidbody's transform when there is one.
        /// </summary>
        public Transform transform => collider == null ? null : collider.transform;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity) =>
            Raycast(origin, direction, out _, maxDistance);

        /// <summary>The nearest active box the ray enters within maxDistance; a box around the origin is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = default(RaycastHit);
            var dir = direction.normalized;
            float best = float.PositiveInfinity;
            // Only box colliders on active objects are tested and no enabled flag is checked,
            // unlike Unity, which casts against every collider type and skips disabled colliders.
            var boxes = Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>());
            foreach (var box in boxes)
            {
                // The center is added in world space, ignoring the transform's rotation and scale,
                // whereas Unity treats it as a local offset.
                var center = box.transform.position + box.center;
                var half = box.size * 0.5f;
                float entry;
                if (!Enter(origin, dir, center - half, center + half, out entry)) continue;
                if (entry > maxDistance || entry >= best) continue;
                best = entry;
                hitInfo = new RaycastHit { point = origin + dir * entry, distance = entry, collider = box };
            }
            return hitInfo.collider != null;
        }

        private static bool Enter(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max, out float entry)
        {
            entry = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int axis = 0; axis < 3; axis++)
            {
                if (d[axis] == 0f)
                {
                    if (o[axis] < lo[axis] || o[axis] > hi[axis]) return false;
                    continue;
                }
                float t1 = (lo[axis] - o[axis]) / d[axis], t2 = (hi[axis] - o[axis]) / d[axis];
                float near = t1 < t2 ? t1 : t2, far = t1 < t2 ? t2 : t1;
                if (near > entry) entry = near;
                if (far < exit) exit = far;
            }
            return entry <= exit && entry >= 0f;
        }
    }
}
