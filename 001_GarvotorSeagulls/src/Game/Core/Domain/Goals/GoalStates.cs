/*
 * Keeps a target per goal kind, indexed by the kind's integer value in goalValues and
 * goalIncrement, so both arrays need an entry for each kind used.
 */
using System.Linq;

namespace Garvotor.Seagulls.Game.Core.Domain.Goals
{
    public class GoalStates
    {
        private readonly int[] goalIncrement;
        private readonly int[] goalValues;

        public GoalStates(GoalKind currentGoalKind, int[] goalIncrement, int[] goalValues)
        {
            CurrentGoalKind = currentGoalKind;
            CurrentGoalValue = goalValues[(int) currentGoalKind];
            this.goalIncrement = goalIncrement;
            this.goalValues = goalValues;
        }

        public GoalKind CurrentGoalKind { get; }

        public int CurrentGoalValue { get; }

        /// <summary>
        /// Raises the target of the kind being left, not the one chosen: with values [5, 100],
        /// increments [2, 50] and kind 0 current, selecting kind 1 gives [7, 100] and a current
        /// value of 100.
        /// </summary>
        public GoalStates SelectGoal(GoalKind kind)
        {
            return new GoalStates(kind, goalIncrement, UpdateGoalValues(CurrentGoalKind));
        }

        private int[] UpdateGoalValues(GoalKind currentGoalKind)
        {
            // Copied so that the previous state's array stays unchanged.
            var newGoalsValues = goalValues.ToArray();
            newGoalsValues[(int) currentGoalKind] += goalIncrement[(int) currentGoalKind];
            return newGoalsValues;
        }
    }
}
