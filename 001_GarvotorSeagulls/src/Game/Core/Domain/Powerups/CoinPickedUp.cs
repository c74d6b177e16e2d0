/*
 * Holds a coin pickup's id; the id is private, so only this class can read it.
 */
using Garvotor.Seagulls.Game.Core.Domain.Powerups;

namespace Garvotor.Seagulls.Game.Core.Domain.Powerups
{
    public class CoinPickedUp
    {
        public CoinPickedUp(int id)
        {
            Id = id;
        }

        private int Id { get; } = 0;
    }
}
