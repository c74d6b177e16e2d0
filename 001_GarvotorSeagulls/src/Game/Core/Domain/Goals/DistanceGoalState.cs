/*
 * Immutable running distance toward a target, folded by Scan in DistanceGoals, with each step
 * returning a new state.
 */
using System;

namespace Garvotor.Seagulls.Game.Core.Domain.Goals
{
    public class DistanceGoalState
    {
        public DistanceGoalState(float goalDistance)
        {
            GoalDistance = goalDistance;
            TraveledDistance = 0;
        }

        private DistanceGoalState(float goalDistance, float traveledDistance)
        {
            GoalDistance = goalDistance;
            TraveledDistance = traveledDistance;
        }

        public bool GoalIsAchieved => TraveledDistance >= GoalDistance;

        public float TraveledDistance { get; }

        private float GoalDistance { get; }

        public DistanceGoalState AddDistance(float deltaForward)
        {
            // The absolute value makes backward movement count too: deltas 0.6 and -0.6 give 1.2.
            return new DistanceGoalState(GoalDistance, TraveledDistance + Math.Abs(deltaForward));
        }

        public GoalMessage ToGoalUpdated()
        {
            // Both values are truncated toward zero for the message, so 1.9 traveled reports
            // progress 1.
            return new GoalMessage(GoalEvent.Updated, GoalKind.Distance, (int) TraveledDistance, (int) GoalDistance);
        }

        public override string ToString()
        {
            return $"Goal: {GoalDistance}, TraveledDistance: {TraveledDistance}";
        }
    }
}
