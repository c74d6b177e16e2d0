/*
 * Immutable description of a spawn point: where a pickup goes, its type, its spawn probability and
 * which power-up types it may carry.
 */
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;

namespace Garvotor.Seagulls.Game.Core.Domain.Powerups
{
    public struct PickupSpawn
    {
        /// <summary>
        /// Without explicit power-up types, the list holds only NoPowerUp; the probability defaults
        /// to 100 and is passed to the factories' random check.
        /// </summary>
        public PickupSpawn(PickupType pickupType, Coordinate3D position, int probability = 100)
        {
            Position = position;
            PickupType = pickupType;
            Probability = probability;
            PowerUpTypes = new [] { PowerUpType.NoPowerUp };
        }
        
        /// <summary>
        /// The array is stored by reference, so changes made to it later by the caller show through
        /// PowerUpTypes.
        /// </summary>
        public PickupSpawn(PickupType pickupType, PowerUpType[] powerUpTypes, Coordinate3D position, int probability = 100)
        {
            Position = position;
            PickupType = pickupType;
            Probability = probability;
            PowerUpTypes = powerUpTypes;
        }
        
        public Coordinate3D Position { get; }
        public PickupType PickupType { get; }
        public int Probability { get; }
        public PowerUpType[] PowerUpTypes { get; }
    }
}
