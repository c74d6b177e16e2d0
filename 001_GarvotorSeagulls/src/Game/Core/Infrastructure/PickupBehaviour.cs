/*
 * A pickup with a settable int id that reports its PickupType.
 */
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;

namespace Garvotor.Seagulls.Game.Core.Infrastructure
{
    public interface PickupBehaviour
    {
        int Id { get; set; }
        PickupType GetPickupType();
    }
}
