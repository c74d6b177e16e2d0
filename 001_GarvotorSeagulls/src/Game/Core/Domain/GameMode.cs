/*
 * Lists the two game modes; BackgroundType keys background materials by them.
 */
namespace Garvotor.Seagulls.Game.Core.Domain
{
    public enum GameMode
    {
        WillyMode,
        BonzoMode
    }
}
