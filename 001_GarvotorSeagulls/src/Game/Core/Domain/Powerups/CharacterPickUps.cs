/*
 * Repository of character pickups that can also place one at a 3D coordinate or clear them all.
 */
using Garvotor.Seagulls.Game.Core.Domain.Services;

namespace Garvotor.Seagulls.Game.Core.Domain.Powerups
{
    public interface CharacterPickUps : Repository<CharacterPickUp>
    {
        void AddInPlace(int id, CharacterPickUp entity, Coordinate3D coordinate);
        void RemoveAll();
    }
}
