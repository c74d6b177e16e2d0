/*
 * Checks to the right and left with a length multiplier, plus checks for a fall on either side.
 */
namespace Garvotor.Seagulls.Game.Core.Domain.Services
{
    public interface Surroundings
    {
        bool CheckRight(float lengthMultiplayer);
        bool CheckLeft(float lengthMultiplayer);
        bool CheckRightFall();
        bool CheckLeftFall();
    }
}
