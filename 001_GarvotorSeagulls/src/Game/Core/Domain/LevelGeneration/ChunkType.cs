/*
 * Categories of level chunk: initial, tutorial and regular, in Willy and Bonzo variants.
 */
namespace Garvotor.Seagulls.Game.Core.Domain.LevelGeneration
{
    public enum ChunkType
    {
        InitialWilly,
        InitialBonzo,
        Tutorial,
        Willy,
        Bonzo,
        BonzoTutorial
    }
}
