/*
 * Event value carrying the id of a picked-up Bonzo item.
 */
namespace Garvotor.Seagulls.Game.Core.Domain.Powerups
{
    public class BonzoPickedUp
    {
        public BonzoPickedUp(int id)
        {
            Id = id;
        }

        public int Id { get; }
    }
}
