/*
 * Runs a chain of player goals one at a time, each of a kind drawn at random from the GoalKind
 * values. The constructor sets up three trackers, for currency count, distance and obstacles
 * jumped, and builds one published stream from them. Each goal state is started on its matching
 * tracker. When that tracker's stream completes, GetNewGoal pushes into the newGoal subject, which
 * loops back into Goals to pick the next kind. Nothing is produced until Start connects the stream
 * and onBoardingEnded has emitted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using Functional.Maybe;
using Garvotor.Seagulls.Generic;

namespace Garvotor.Seagulls.Game.Core.Domain.Goals
{

    public class GoalsTracker
    {
        private readonly IObservable<Unit> onBoardingEnded;
        /// <summary>
        /// Loopback subject: each value pushed here produces the next goal state.
        /// </summary>
        private readonly Subject<Unit> newGoal;
        private readonly CountGoal countGoal;
        private readonly DistanceGoals distanceGoal;
        private readonly CountGoal jumpGoal;
        private readonly Func<int, int, int> random;
        private readonly IConnectableObservable<GoalMessage> connectableOnGoalUpdated;
        
        public GoalsTracker(IObservable<int> currencyUpdate, IObservable<float> deltaForward, IObservable<int> obstaclesJumpedOver, 
                            Func<int, int, int> random,  int[] goalIncrement,  int[] goalValues, IObservable<Unit> onBoardingEnded)
        {
            this.onBoardingEnded = onBoardingEnded;
            this.random = random;
            countGoal = new CountGoal(currencyUpdate, GoalKind.Currency);
            distanceGoal = new DistanceGoals(deltaForward);
            jumpGoal = new CountGoal(obstaclesJumpedOver, GoalKind.JumpOver);
            newGoal = new Subject<Unit>();
            // The first kind may be any enum value; later kinds come from NextGoal, which excludes
            // the previous kind.
            GoalKind firstGoal = GetValues<GoalKind>().PickOne(random);
            // SelectMany starts each goal's stream, and only that stream's completion triggers the
            // next goal, so a tracker stream that never completes leaves the current goal active.
            connectableOnGoalUpdated = Goals(newGoal, new GoalStates(firstGoal, goalIncrement, goalValues))
                .SelectMany((GoalStates goal) => StartGoal(goal)
                .DoOnCompleted(GetNewGoal))
                .Publish();
        }

        public IObservable<GoalMessage> OnGoalUpdated
        {
            get { return connectableOnGoalUpdated; }
        }

        public IObservable<Unit> OnGoalCompleted
        {
            get
            {
                return OnGoalUpdated
                    .Where(goal => goal.GoalEvent == GoalEvent.Completed)
                    .AsUnitObservable();
            }
        }

        /// <summary>
        /// Subscribers to OnGoalUpdated or OnGoalCompleted receive nothing until this connects the
        /// published stream, and all of them share a single run of the goal chain.
        /// </summary>
        public void Start()
        {
            connectableOnGoalUpdated.Connect();
        }

        /// <summary>
        /// Dispatches on the current kind to the tracker of that kind, passing the target value
        /// held in the states.
        /// </summary>
        private IObservable<GoalMessage> StartGoal(GoalStates goalStates)
        {
            return goalStates.CurrentGoalKind.MatchValue<GoalKind, IObservable<GoalMessage>>(null)
                .To(GoalKind.Currency, () => countGoal.StartGoal(goalStates.CurrentGoalValue))
                .To(GoalKind.Distance, () => distanceGoal.StartGoal(goalStates.CurrentGoalValue))
                .To(GoalKind.JumpOver, () => jumpGoal.StartGoal(goalStates.CurrentGoalValue))
                .Map();
        }

        /// <summary>
        /// The first Scan turns each loopback signal into a new kind, and the second folds that
        /// kind into the running GoalStates through SelectGoal. StartWith emits the initial states
        /// so the first goal needs no loopback. CombineLatest holds every state back until
        /// onBoardingEnded has emitted at least once.
        /// </summary>
        private IObservable<GoalStates> Goals(Subject<Unit> loopback, GoalStates initialStates)
        {
            return loopback
                .Scan<Unit, GoalKind>(initialStates.CurrentGoalKind,
                    (GoalKind previous, Unit _) => NextGoal(previous))
                .Scan(initialStates,
                    (goals, kind) => goals.SelectGoal(kind))
                .StartWith(initialStates)
                .CombineLatest(onBoardingEnded, 
                    (x, y) => x);
        }
        
        private GoalKind NextGoal(GoalKind previous)
        {
            return GetValues<GoalKind>().PickOneExcluding(previous, random);
        }
        
        private void GetNewGoal()
        {
           newGoal.OnNext(Unit.Default);
        }
        
        /// <summary>
        /// Lists every value of an enum type; the constraints only approximate an enum, and a
        /// non-enum T makes Enum.GetValues throw at run time.
        /// </summary>
        private static IEnumerable<T> GetValues<T>() where T: IComparable, IFormattable, IConvertible
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }
    }
}
