/*
 * Immutable record of a coin pickup: its id and its 3D position.
 */
namespace Garvotor.Seagulls.Game.Core.Domain.Pieces.Coins
{
    public class CoinPickUp
    {
        public CoinPickUp(int id, Coordinate3D position)
        {
            Id = id;
            Position = position;
        }

        public Coordinate3D Position { get; }
        public int Id { get; }
    }
}
