/*
 * Four player commands for Willy: move left or right, jump and roll.
 */
namespace Garvotor.Seagulls.Game.Core.Domain
{
    public enum WillyInput
    {
        MoveLeft,
        MoveRight,
        Jump,
        Roll
    }
}
