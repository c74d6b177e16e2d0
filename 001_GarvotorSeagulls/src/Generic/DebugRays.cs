using UnityEngine;

namespace Garvotor.Seagulls.Generic
{
    /// <summary>
    /// Draws debug lines in the scene view every frame. They show only in the editor.
    /// </summary>
    public class DebugRays : MonoBehaviour
    {
        /// <summary>
        /// These offsets are relative to the object's position: one slightly forward, one a unit
        /// lower and slightly forward.
        /// </summary>
        private readonly Vector3[] fallingOrigins = {Vector3.forward * 0.1f, Vector3.down + Vector3.forward * 0.1f};

        private void Update()
        {
            DrawSideRays();
        }

        private void DrawSideRays()
        {
            foreach (var fallingOrigin in fallingOrigins)
            {
                // The lines are 2.5 units long on each side.
                Debug.DrawRay(transform.position + fallingOrigin, Vector3.right * 2.5f, Color.red);
                Debug.DrawRay(transform.position + fallingOrigin, Vector3.left * 2.5f, Color.red);
            }
        }
    }
}
