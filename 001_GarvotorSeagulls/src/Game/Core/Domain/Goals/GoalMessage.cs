/*
 * Immutable progress report for one goal: the event, the kind, and progress out of target.
 * ToString prints it as, for example, Updated Distance 3/10.
 */
namespace Garvotor.Seagulls.Game.Core.Domain.Goals
{
    public class GoalMessage
    {
        public GoalMessage(GoalEvent goalEvent, GoalKind goalKind, int progress, int goal)
        {
            GoalEvent = goalEvent;
            GoalKind = goalKind;
            Goal = goal;
            Progress = progress;
        }

        public GoalEvent GoalEvent { get; }

        public GoalKind GoalKind { get; }

        public int Progress { get; }

        public int Goal { get; }

        public override string ToString()
        {
            return $"{GoalEvent} {GoalKind} {Progress}/{Goal}";
        }
    }
}
