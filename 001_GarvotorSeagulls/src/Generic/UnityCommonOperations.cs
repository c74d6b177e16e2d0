/*
 * Converts between Unity vectors and the domain Coordinate3D component by component, and extracts
 * components of a given type from raycast hits.
 */
using System.Collections.Generic;
using System.Linq;
using Coordinate3D = Garvotor.Seagulls.Game.Core.Domain.Coordinate3D;

namespace Garvotor.Seagulls.Generic
{
    public static class UnityCommonOperations
    {
        /// <summary>
        /// Copies x, y and z unchanged, with no swap or scaling.
        /// </summary>
        public static Coordinate3D Vector3ToCoordinate3D(this UnityEngine.Vector3 vector) => 
            new Coordinate3D(vector.x, vector.y, vector.z);

        /// <summary>
        /// Unlike the reverse conversion, this is not an extension method, so call it as a static
        /// method.
        /// </summary>
        public static UnityEngine.Vector3 Coordinate3DToVector3(Coordinate3D coordinate) => 
            new UnityEngine.Vector3(coordinate.X, coordinate.Y, coordinate.Z);

        /// <summary>
        /// The T components of the colliders hit; misses and colliders without a T are skipped.
        /// </summary>
        public static IEnumerable<T> FilterComponentFromHits<T>(this IEnumerable<UnityEngine.RaycastHit> hits) =>
            hits.Where(hit => hit.collider != null)
                .Select(hit => hit.collider.GetComponent<T>())
                .Where(component => component != null);
    }
}
