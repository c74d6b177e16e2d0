/*
 * Immutable event value pairing a picked-up item's id with its pickup type.
 */
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;

namespace Garvotor.Seagulls.Game.Core.Domain
{
    public struct PickedUpItemMessage
    {
        public PickedUpItemMessage(int id, PickupType pickupType)
        {
            Id = id;
            PickupType = pickupType;
        }

        public int Id { get; }
        public PickupType PickupType { get; }
    }
}
