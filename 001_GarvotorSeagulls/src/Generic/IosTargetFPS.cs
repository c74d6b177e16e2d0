/*
 * Defines a component whose Start method does nothing.
 */
using UnityEngine;

namespace Garvotor.Seagulls.Generic
{
    public class IosTargetFPS : MonoBehaviour
    {
        private void Start()
        {
        }
    }
}
