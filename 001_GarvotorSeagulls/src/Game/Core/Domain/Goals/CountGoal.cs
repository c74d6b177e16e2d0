using System;
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Domain.Goals
{
    /// <summary>
    /// Goal stream: Started, then an Updated per currency change until the goal is reached, then
    /// Completed.
    /// </summary>
    public class CountGoal
    {

        private readonly IObservable<int> currencyUpdate;
        private readonly GoalKind kind;

        public CountGoal(IObservable<int> currencyUpdate, GoalKind kind)
        {
            this.currencyUpdate = currencyUpdate;
            this.kind = kind;
        }

        public IObservable<GoalMessage> StartGoal(int currencyGoal)
        {
            // TakeWhile drops the update that reaches the goal; Completed reports the goal value,
            // not the overshoot. Goal 5 with +3, +3 gives Started 0/5, Updated 3/5, Completed 5/5.
            return currencyUpdate
                .Scan(new CountGoalState(currencyGoal, kind), (state, currency) => state.Add(currency))
                .TakeWhile(total => !total.GoalIsAchieved)
                .Select(goal => goal.ToGoalUpdated())
                .StartWith(new GoalMessage(GoalEvent.Started, kind, 0, currencyGoal))
                .Concat(Observable.Return(new GoalMessage(GoalEvent.Completed, kind, currencyGoal, currencyGoal)));
        }
    }
}
