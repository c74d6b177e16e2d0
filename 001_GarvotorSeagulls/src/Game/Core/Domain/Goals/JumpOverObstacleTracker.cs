/*
 * Counts the obstacles the character passes over during an airborne phase. Every switch into an
 * ungrounded state opens a collection that samples landableDetection on each timeline tick until a
 * Landed state arrives. The obstacles at the start and end of that list are treated as take-off
 * and landing and removed. The number of distinct remaining obstacles is then emitted, and a list
 * identical to the previously accepted one is dropped.
 */
using System;
using System.Collections.Generic;
using UniRx;
using Garvotor.Seagulls.Game.Core.Domain.Movement;
using Functional.Maybe;
using Garvotor.Seagulls.Generic;
using System.Linq;

namespace Garvotor.Seagulls.Game.Core.Domain.Goals
{
    public class JumpOverObstacleTracker
    {
        private readonly IObservable<MovementState> movementChanges;
        private readonly IObservable<float> timeline;
        private readonly LandableDetection landableDetection;
        
        /// <summary>
        /// Holds the last accepted list for the duplicate filter; it is null until the first
        /// emission.
        /// </summary>
        IEnumerable<int> previousObstacles = null;

        public JumpOverObstacleTracker(IObservable<MovementState> movementChanges, IObservable<float> timeline, 
                                    LandableDetection landableDetection)
        {
            this.movementChanges = movementChanges;
            this.landableDetection = landableDetection;
            this.timeline = timeline;
            // Example: ticks detecting 3,3,5,5,7,9 give first 3 and last 9, leaving 5,5,7, so 2 is
            // emitted. A list holding only take-off and landing obstacles ends up empty and emits
            // nothing.
            ObstaclesJumpedOver = movementChanges
                .Where(Ungrounded)
                .SelectMany(_ => ObstaclesBeneath())
                .Where(obstacles => obstacles.Any())
                .Select(JumpedObstacles)
                .Where(obstacles => obstacles.Any())
                .Where(obstacles => JumpIsNotDuplicated(obstacles, previousObstacles))
                .Do(obstacles => previousObstacles = obstacles)
                .Select(obstacles => obstacles.Distinct().Count());
        }
        
        public IObservable<int> ObstaclesJumpedOver { get; }
        
        private IObservable<IList<int>> ObstaclesBeneath()
        {
            // Only ticks where DetectObstacle yields a value are kept. The list completes on the
            // next Landed state, so an airborne phase that never lands emits nothing.
            return timeline
                .SelectMaybe(_ => landableDetection.DetectObstacle())
                .TakeUntil(Grounded)
                .ToList();
        }

        private IObservable<MovementState> Grounded
        {
            get { return movementChanges.Where(st => st == MovementState.Landed); }
        }

        private static bool Ungrounded(MovementState state)
        {
            return state == MovementState.Falling || state == MovementState.Jumping || state == MovementState.SuperJumping;
        }

        /// <summary>
        /// A single landing can close several collections, because each ungrounded state change
        /// opened its own. A list that matches the previous one element by element is therefore
        /// treated as the same jump.
        /// </summary>
        private static bool JumpIsNotDuplicated(IEnumerable<int> current, IEnumerable<int> previous)
        {
            if (previous == null || !previous.Any())
            {
                return true;
            }

            return !AreJumpsEqual(current.ToArray(), previous.ToArray());
        }

        private static bool AreJumpsEqual(int[] current, int[] previous)
        {
            if (current.Count() != previous.Count())
            {
                return false;
            }

            for (int i = 0; i < current.Count(); i++)
            {
                if (current[i] != previous[i])
                {
                    return false;
                }
            }
            return true;
        }

        private IEnumerable<int> JumpedObstacles(IEnumerable<int> obstacles)
        {
            return JumpedObstacles(obstacles, obstacles.First(), obstacles.Last());
        }

        /// <summary>
        /// Removes every occurrence of the start and finish ids, not just the end positions.
        /// </summary>
        private IEnumerable<int> JumpedObstacles(IEnumerable<int> obstacles, int startedOn, int finishedOn)
        {
            return obstacles.Where(obstacle => obstacle != startedOn && obstacle != finishedOn);
        }
    }
}
