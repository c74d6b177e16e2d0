/*
 * Kinds of goal: distance, currency collected, or jumping over things.
 */
namespace Garvotor.Seagulls.Game.Core.Domain.Goals
{
    public enum GoalKind
    {
        Distance,
        Currency,
        JumpOver
    }
}
