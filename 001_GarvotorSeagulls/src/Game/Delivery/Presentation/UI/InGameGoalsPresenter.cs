/*
 * Forwards goal updates from the domain to the in-game goal view, using the GoalEvent to choose
 * whether to show a new goal, update its progress or mark it complete.
 */
using Garvotor.Seagulls.Game.Core;
using Garvotor.Seagulls.Game.Core.Domain.Goals;
using Garvotor.Seagulls.Game.Delivery.View;
using Garvotor.Seagulls.Generic;


namespace Garvotor.Seagulls.Game.Delivery.Presentation.UI
{
    public class InGameGoalsPresenter
    {
        private readonly InGameGoalView view;

        public InGameGoalsPresenter(Subscriber subscriber, DomainEvents domainEvents, InGameGoalView view)
        {
            this.view = view;
            subscriber.Subscribe<GoalMessage>(UpdateGoal, domainEvents.OnGoalUpdated);
        }

        private void UpdateGoal(GoalMessage goal) {
            Match.MatchValueDo(goal.GoalEvent)
                .To(GoalEvent.Started, () => ShowNewGoal(goal))
                .To(GoalEvent.Updated, () => UpdateCurrentGoal(goal))
                .To(GoalEvent.Completed, CompleteCurrentGoal).Map();
        }

        private void ShowNewGoal(GoalMessage goal) {
            // Passes the goal kind and target amount; the view starts the progress at zero.
            view.ShowGoal(goal.GoalKind, goal.Goal);
        }

        private void UpdateCurrentGoal(GoalMessage goal) {
            view.UpdateGoal(goal.Progress);
        }

        /// <summary>
        /// Completion needs no goal data; the view hides whatever goal it is currently showing.
        /// </summary>
        private void CompleteCurrentGoal() {
            view.HideGoal();
        }
    }
}
