/*
 * Immutable running count toward a target; Add returns a new state, so Scan can fold increments
 * without shared mutation.
 */
namespace Garvotor.Seagulls.Game.Core.Domain.Goals
{
    public class CountGoalState
    {
        private readonly GoalKind kind;

        public CountGoalState(int goalValue, GoalKind kind)
        {
            GoalValue = goalValue;
            this.kind = kind;
            Picked = 0;
        }

        private CountGoalState(int goalValue, int picked, GoalKind kind)
        {
            GoalValue = goalValue;
            Picked = picked;
            this.kind = kind;
        }

        /// <summary>
        /// Met once the count reaches the target, so a target of 0 is met from the start and
        /// overshoot still counts.
        /// </summary>
        public bool GoalIsAchieved => GoalValue <= Picked;

        private int GoalValue { get; }

        private int Picked { get; }

        public CountGoalState Add(int count)
        {
            // Increments are added as given, negative ones included, with no clamping.
            return new CountGoalState(GoalValue, Picked + count, kind);
        }

        public GoalMessage ToGoalUpdated()
        {
            return new GoalMessage(GoalEvent.Updated, kind, Picked, GoalValue);
        }

        public override string ToString()
        {
            // The label says currency whatever the goal kind.
            return $"Goal: {GoalValue}, CurrencyPickedUp: {Picked}";
        }
    }
}
