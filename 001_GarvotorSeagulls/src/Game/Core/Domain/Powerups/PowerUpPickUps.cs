/*
 * Repository of power-up pickups that places one with its power-up type, clears them all, or
 * removes one with an effect.
 */
using Garvotor.Seagulls.Game.Core.Domain.Services;

namespace Garvotor.Seagulls.Game.Core.Domain.Powerups
{
    public interface PowerUpPickUps : Repository<PowerUpPickUp>
    {
        void AddInPlace(int id, PowerUpPickUp entity, Coordinate3D coordinate, PowerUpType type);
        void RemoveAll();
        void RemoveWithEffect(int id);
    }
}
