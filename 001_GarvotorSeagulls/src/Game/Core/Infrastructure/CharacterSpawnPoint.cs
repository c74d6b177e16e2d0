/*
 * Unity component holding an integer Chance value, editable on the spawn point.
 */
using UnityEngine;

namespace Garvotor.Seagulls.Game.Core.Infrastructure
{
    public class CharacterSpawnPoint : MonoBehaviour
    {
        public int Chance;
    }
}
