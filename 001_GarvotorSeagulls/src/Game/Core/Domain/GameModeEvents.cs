/*
 * Four events that change a mode: die, deactivate, activate, revive.
 */
namespace Garvotor.Seagulls.Game.Core.Domain
{
    public enum GameModeEvents
    {
        Die,
        Deactivate,
        Activate,
        Revive
    }
}
