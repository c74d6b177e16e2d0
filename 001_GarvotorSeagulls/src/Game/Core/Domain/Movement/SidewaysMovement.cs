/*
 * Produces a free sideways offset from a steering input stream and restarts it from zero on each
 * reset signal. Each input or time tick becomes input times dt, scaled and clamped per step. The
 * step is zeroed when a ray check reports something on that side, and the rest is accumulated into
 * a position held within plus or minus bounds. Nothing is emitted before the first reset, and each
 * reset ends the previous run before starting a new one.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using Garvotor.Seagulls.Game.Core.Domain.Pieces;
using Garvotor.Seagulls.Game.Core.Domain.Services;

namespace Garvotor.Seagulls.Game.Core.Domain.Movement
{
    public class SidewaysMovement
    {
        readonly float bounds;
        readonly float movementFactor;
        readonly float maxMovement;
        readonly float rayLenghtMultiplier;
        readonly Surroundings surroundings;

        readonly IObservable<float> time;
        readonly IObservable<float> onMoveSideways;
        readonly IObservable<Unit> reset;

        public SidewaysMovement(IObservable<float> time, IObservable<float> onMoveSideways, Surroundings surroundings, IObservable<Unit> reset, float bounds, float movementFactor, float maxMovement, float rayLenghtMultiplier)
        {
            this.bounds = bounds;
            this.movementFactor = movementFactor;
            this.maxMovement = maxMovement;
            this.rayLenghtMultiplier = rayLenghtMultiplier;
            this.surroundings = surroundings;
            
            this.time = time;
            this.onMoveSideways = onMoveSideways;
            this.reset = reset;

            Movement = reset.SelectMany(_ => MoveSideways);
        }

        public IObservable<float> Movement { get; }

        IObservable<float> MoveSideways => Directions(time, onMoveSideways)
            .Select(delta => CalculateDeltaMovement(movementFactor, delta, maxMovement))
            .Select(CheckSideCollisions)
            .Compose(AccumulateMovement)
            .TakeUntil(reset);

        IObservable<float> AccumulateMovement(IObservable<float> deltas)
        {
            // StartWith makes each run emit 0 first, so the offset resets before any input
            // arrives.
            return deltas.Scan(0f, Move).StartWith(0f);
        }

        static IObservable<float> Directions(IObservable<float> time, IObservable<float> onMoveSideways)
        {
            // CombineLatest fires on a new input as well as on a new tick, pairing it with the
            // last dt.
            return onMoveSideways.CombineLatest(time, (di, dt) => di * dt);
        }
        
        /// <summary>
        /// Input 1 at dt 0.05 with factor 10 gives 0.5, which is cut to 0.3 when maxMovement is
        /// 0.3.
        /// </summary>
        static float CalculateDeltaMovement(float movementFactor, float delta, float maxValue)
        {
            return Mathf.Clamp(delta * movementFactor, -maxValue, maxValue);
        }

        float Move(float position, float delta)
        {
            // With bounds 1, a position of 0.9 plus 0.3 is held at 1.
            return Mathf.Clamp(position + delta, -bounds, bounds);
        }

        float CheckSideCollisions(float delta)
        {
            if (delta > 0 && !surroundings.CheckRight(rayLenghtMultiplier))
                return delta;

            if (delta < 0 && !surroundings.CheckLeft(rayLenghtMultiplier))
                return delta;

            return 0;
        }
    }

    public static class SidewaysMovementExtensionMethod
    {
        /// <summary>
        /// Lets a method that takes the whole stream, such as AccumulateMovement, sit inside a
        /// fluent chain.
        /// </summary>
        public static IObservable<O> Compose<I, O>(this IObservable<I> inner, Func<IObservable<I>, IObservable<O>> outter)
        {
            return outter(inner);
        }
    }
}
