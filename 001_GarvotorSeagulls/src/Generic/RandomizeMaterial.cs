/*
 * On start, assigns the renderer one material that PickOne chooses from Materials.
 */
using UnityEngine;

namespace Garvotor.Seagulls.Generic
{
    public class RandomizeMaterial : MonoBehaviour
    {
        public Material[] Materials;
        private MeshRenderer mesh;

        private void Start()
        {
            mesh = GetComponent<MeshRenderer>();
            mesh.material = Materials.PickOne();
        }
    }
}
