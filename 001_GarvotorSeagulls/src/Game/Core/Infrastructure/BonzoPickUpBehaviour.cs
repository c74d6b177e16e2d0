/*
 * Unity component that marks its object as a Bonzo pickup and carries a settable integer Id.
 */
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Core.Infrastructure
{
    public class BonzoPickUpBehaviour : MonoBehaviour, PickupBehaviour
    {
        public int Id { get; set; }
        public PickupType GetPickupType()
        {
            return PickupType.Bonzo;
        }
    }
}
