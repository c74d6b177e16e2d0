/*
 * Produces a running bonus score from completed goals; other goal events are ignored.
 */
using System;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Domain.Goals
{
    public class GoalsScore
    {
        private readonly IObservable<GoalMessage> goals;
        private readonly int goalCompletedBonus;
        private readonly PowerUps powerUps;

        public GoalsScore(IObservable<GoalMessage> goals, int goalCompletedBonus, PowerUps powerUps)
        {
            this.goals = goals;
            this.goalCompletedBonus = goalCompletedBonus;
            this.powerUps = powerUps;
        }

        public IObservable<int> OnGoalCompletedBonusScore
        {
            get
            {
                // The nth completion adds n times the bonus, so with a bonus of 100 the totals run
                // 0, 100, 300, 600.
                return goals
                    .Where(goal => goal.GoalEvent == GoalEvent.Completed)
                    .Scan(0, (goalsCompleted, unused) => goalsCompleted + 1)
                    .Select(CalculateGoalScore)
                    .Scan(0, (current, added) => current + added)
                    .StartWith(0);
            }
        }

        private int CalculateGoalScore(int goalsCompleted)
        {
            // The power-up is checked at each completion, so only completions made while it is
            // active are doubled.
            return powerUps.IsActive(PowerUpType.DoubleGoalScore)
                ? goalCompletedBonus * goalsCompleted * 2
                : goalCompletedBonus * goalsCompleted;
        }
    }
}
