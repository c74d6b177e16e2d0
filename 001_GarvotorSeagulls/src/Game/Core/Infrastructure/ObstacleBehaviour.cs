/*
 * A Landable obstacle component whose Id comes from its GetHashCode, not an assigned value.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Garvotor.Seagulls.Game.Core.Infrastructure
{
    public class ObstacleBehaviour : MonoBehaviour, Landable
    {
        public int Id => GetHashCode();
    }
}
