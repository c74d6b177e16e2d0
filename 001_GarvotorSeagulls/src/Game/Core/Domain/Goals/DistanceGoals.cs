/*
 * Turns forward movement deltas into distance goal messages for a given target.
 */
using System;
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Domain.Goals
{
    public class DistanceGoals
    {
        private readonly IObservable<float> deltaForward;

        public DistanceGoals(IObservable<float> deltaForward)
        {
            this.deltaForward = deltaForward;
        }

        public IObservable<GoalMessage> StartGoal(int distanceGoal)
        {
            // Updates go out only when the whole-unit distance changes: deltas 0.4, 0.4, 0.4 give
            // totals 0.4, 0.8, 1.2 and Updated progress 0 then 1, with 0.8 dropped. The state that
            // reaches the goal is not sent, and Completed carries distanceGoal instead.
            return deltaForward
                .Scan(new DistanceGoalState(distanceGoal), (state, forward) => state.AddDistance(forward))
                .DistinctUntilChanged(updated => (int) updated.TraveledDistance)
                .TakeWhile(total => !total.GoalIsAchieved)
                .Select(goal => goal.ToGoalUpdated())
                .StartWith(new GoalMessage(GoalEvent.Started, GoalKind.Distance, 0, distanceGoal))
                .Concat(Observable.Return(new GoalMessage(GoalEvent.Completed, GoalKind.Distance, distanceGoal, distanceGoal)));
        }
    }
}
