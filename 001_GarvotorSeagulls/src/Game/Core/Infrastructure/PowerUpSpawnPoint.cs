/*
 * A data-only component holding a Chance value and the power-up types that may appear there.
 */
using UnityEngine;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;

namespace Garvotor.Seagulls.Game.Core.Infrastructure
{
    public class PowerUpSpawnPoint : MonoBehaviour
    {
        public int Chance;
        public PowerUpType[] PossiblePickups;
    }
}
