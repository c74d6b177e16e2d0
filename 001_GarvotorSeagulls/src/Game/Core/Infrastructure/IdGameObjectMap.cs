/*
 * Looks up the Unity GameObject bound to an int id.
 */
using UnityEngine;

namespace Garvotor.Seagulls.Game.Core.Infrastructure
{
    public interface IdGameObjectMap
    {
        GameObject Get(int id);
    }
}
