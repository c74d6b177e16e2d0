/*
 * Reports the current chunk difficulty through one read-only property.
 */
namespace Garvotor.Seagulls.Game.Core.Domain.LevelGeneration
{
    public interface DifficultyService
    {
        ChunkDifficulty GetChunkDifficulty { get; }
    }
}
