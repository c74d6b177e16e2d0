/*
 * Three stages of a goal's life: Started, Updated and Completed.
 */
namespace Garvotor.Seagulls.Game.Core.Domain.Goals
{
    public enum GoalEvent
    {
        Started,
        Updated,
        Completed
    }
}
