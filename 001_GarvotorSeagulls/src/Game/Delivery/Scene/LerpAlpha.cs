/*
 * Fades an object's materials by writing their "_Alpha" float as it moves toward negative z. Alpha
 * falls from 1 at zTransparencyStart to 0 at zOutOfView and is set back to 1 past zOutOfView.
 * Nothing is written at or beyond zFinal. Start caches the fade distance and the first child
 * MeshRenderer, which Update relies on.
 */
using System;
using Boo.Lang;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Delivery.Scene
{
    public class LerpAlpha : MonoBehaviour
    {
        private const string PropertyName = "_Alpha";
        public float zTransparencyStart = 2f;
        public float zOutOfView = -6f;
        public float zFinal = -10f;

        private float totalTransparencyDistance;
        MeshRenderer mesh;

        void Start()
        {
            // With the defaults 2 and -6, the fade spans 8 units.
            totalTransparencyDistance = Math.Abs(zTransparencyStart - zOutOfView);
            mesh = GetComponentInChildren<MeshRenderer>();
        }

        void Update()
        {
            if (transform.position.z < zTransparencyStart)
            {
                // The fade runs only while z is strictly between zFinal and zTransparencyStart.
                if(transform.position.z > zFinal)
                    CheckZ();
            }
        }

        void CheckZ()
        {
            if (transform.position.z < zOutOfView)
            {
                // Between zOutOfView and zFinal, alpha is restored to full.
                ResetTransparency();
            }
            else
            {
                FadeOut();
            }
        }

        void ResetTransparency()
        {
            List<Material> materials = new List<Material>();
            foreach (Material material in mesh.materials)
            {
                material.SetFloat (PropertyName, 1f);
                materials.Add(material);
            }
            // The edited materials are assigned back to the renderer as a new array.
            mesh.materials = materials.ToArray();
        } 
  
        void FadeOut()
        {
            List<Material> materials = new List<Material>();
            foreach (Material material in mesh.materials)
            {
                // At z = -2 with the defaults, the distance from the start is 4, so alpha is 1 -
                // 4/8 = 0.5. At z = -6 it reaches 0.
                float alpha = DistanceToAlpha();
                material.SetFloat (PropertyName, alpha);
                materials.Add(material);
            }
            mesh.materials = materials.ToArray();
        }

        float DistanceToAlpha()
        {
            var currentZ = transform.position.z;
            var distanceFromStart = Math.Abs(zTransparencyStart - currentZ);
            return 1 - distanceFromStart/totalTransparencyDistance;
        }
    }
}
