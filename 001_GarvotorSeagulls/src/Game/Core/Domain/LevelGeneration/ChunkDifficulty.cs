/*
 * Three chunk difficulty levels, Easy to Hard, reported by DifficultyService.
 */
namespace Garvotor.Seagulls.Game.Core.Domain.LevelGeneration
{
    public enum ChunkDifficulty
    {
        Easy,
        Medium,
        Hard
    }
}
