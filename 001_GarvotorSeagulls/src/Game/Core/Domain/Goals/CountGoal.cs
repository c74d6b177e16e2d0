/*
 * Turns a stream of count increments into progress messages for one goal kind, with CountGoalState
 * summing the increments and testing the target.
 */
using System;
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Domain.Goals
{
    /// <summary>
    /// Goal stream: Started, then an Updated per count change until the goal is reached, then
    /// Completed.
    /// </summary>
    public class CountGoal
    {

        private readonly IObservable<int> countUpdate;
        private readonly GoalKind kind;

        public CountGoal(IObservable<int> countUpdate, GoalKind kind)
        {
            this.countUpdate = countUpdate;
            this.kind = kind;
        }

        public IObservable<GoalMessage> StartGoal(int goalCount)
        {
            // Goal 5 with counts 2, 2, 3 gives Started 0/5, Updated 2/5, Updated 4/5, Completed
            // 5/5. TakeWhile drops the update that reaches the goal, and Completed reports
            // goalCount even when the sum overshoots. Completed also follows if countUpdate
            // completes first, and a goal of 0 completes on the first update.
            return countUpdate
                .Scan(new CountGoalState(goalCount, kind), (state, count) => state.Add(count))
                .TakeWhile(total => !total.GoalIsAchieved)
                .Select(goal => goal.ToGoalUpdated())
                .StartWith(new GoalMessage(GoalEvent.Started, kind, 0, goalCount))
                .Concat(Observable.Return(new GoalMessage(GoalEvent.Completed, kind, goalCount, goalCount)));
        }
    }
}
