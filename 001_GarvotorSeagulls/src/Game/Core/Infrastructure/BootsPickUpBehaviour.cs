/*
 * Unity component that reports the Boots pickup type through a static property and carries a
 * settable integer Id.
 */
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Core.Infrastructure
{
    public class BootsPickUpBehaviour : MonoBehaviour, PickupBehaviour
    {
        public int Id { get; set; }
        private static PickupType PickupType => PickupType.Boots;

        public PickupType GetPickupType()
        {
            return PickupType;
        }
    }
}
