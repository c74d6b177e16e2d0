/*
 * Willy's life states: dead, activated or deactivated.
 */
namespace Garvotor.Seagulls.Game.Core.Domain
{
    public enum WillyState
    {
        Dead,
        Activated,
        Deactivated
    }
}
