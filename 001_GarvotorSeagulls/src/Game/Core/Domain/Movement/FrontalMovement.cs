/*
 * Turns a stream of frame times into forward displacement at a speed that rises in steps. Each
 * tick is scaled by currentSpeed in WillyMode or by bonzoSpeed in BonzoMode. The two filtered
 * streams are merged into DeltaForward and summed into Forward. A separate subscription adds up
 * the distance moved in WillyMode and, every increaseSpeedDistance, raises the top speed toward
 * maxSpeedValue and publishes a SpeedIncreasedMessage. Stop zeroes both speeds, so a stopped
 * runner also stops counting distance toward the next increase.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.Services;

namespace Garvotor.Seagulls.Game.Core.Domain.Movement
{
    public class FrontalMovement
    {
        readonly ISubject<SpeedIncreasedMessage> onSpeedIncreased = new Subject<SpeedIncreasedMessage>();

        readonly float maxSpeedValue;
        readonly float speedIncrement;

        readonly float bonzoInitialSpeed;
        readonly float animationSpeedIncrease;
        float checkpointTraveled;
        float currentSpeed;
        
        float currentTopSpeed;
        float bonzoSpeed;
        public FrontalMovement(IObservable<float> timeline, IObservable<GameMode> gameModes,
            float initialSpeed, float speedIncrement, float increaseSpeedDistance, float maxSpeedValue,float bonzoSpeed)
        {
            this.bonzoSpeed = bonzoSpeed;
            this.speedIncrement = speedIncrement;
            this.maxSpeedValue = maxSpeedValue;
            
            currentTopSpeed = initialSpeed;
            bonzoInitialSpeed = bonzoSpeed;
            
            // Fraction of the whole speed range that one step covers: initial 10, max 20 and
            // increment 2 give 2 / 10 = 0.2.
            animationSpeedIncrease = CalculateAnimationSpeedIncrease(initialSpeed, maxSpeedValue, speedIncrement);
            
            // Copies currentTopSpeed and the Bonzo speed into the live speeds; until this runs,
            // currentSpeed is 0.
            Resume();

            var delta = timeline.Select(dt => currentSpeed * dt).Share();
            
            var bonzoDelta = timeline.Select(dt => this.bonzoSpeed * dt).Share();

            // Nothing passes until gameModes has emitted once, and the Where drops ticks that
            // belong to the other mode.
            delta = delta.CombineLatest(gameModes, Tuple.Create)
                .Where(tuple => CheckGameMode(tuple, GameMode.WillyMode)).Select(tuple => tuple.Item1);
            
            
            bonzoDelta = bonzoDelta.CombineLatest(gameModes, Tuple.Create)
                .Where(tuple => CheckGameMode(tuple, GameMode.BonzoMode)).Select(tuple => tuple.Item1);
            
            // TakeWhile ends this subscription for good once the top speed reaches maxSpeedValue
            // in magnitude, and Math.Abs lets the same code work with negative speeds.
            delta.TakeWhile(_ =>Math.Abs(currentTopSpeed) < Math.Abs(maxSpeedValue))
                .Do(dp => checkpointTraveled += Math.Abs(dp))
                .Where(_ => checkpointTraveled >= increaseSpeedDistance)
                .Do(_ => ResetCheckpoint())
                .Subscribe(_ => IncreaseSpeed());
            DeltaForward = delta.Merge(bonzoDelta).Share();
            // Each subscriber to Forward gets its own running sum starting at 0.
            Forward = DeltaForward.Scan(0f, (position, step) => position + step);
        }

        public IObservable<float> DeltaForward { get; }
        public IObservable<float> Forward { get; }

        public IObservable<SpeedIncreasedMessage> OnSpeedIncreased => onSpeedIncreased;

        public void Stop()
        {
            bonzoSpeed = 0;
            currentSpeed = 0;
        }

        public void Resume()
        {
            currentSpeed = currentTopSpeed;
            bonzoSpeed = bonzoInitialSpeed;
        }

        void IncreaseSpeed()
        {
            // Clamps to maxSpeedValue: with top 18, increment 2 and max 20 the sum is 20, which is
            // not below 20, so max is used.
            currentTopSpeed = Math.Abs(currentTopSpeed + speedIncrement) < Math.Abs(maxSpeedValue)
                ? currentTopSpeed + speedIncrement
                : maxSpeedValue;
            onSpeedIncreased.OnNext(new SpeedIncreasedMessage(currentSpeed, animationSpeedIncrease));
            Resume();
        }

        void ResetCheckpoint()
        {
            checkpointTraveled = 0;
        }

        static bool CheckGameMode(Tuple<float, GameMode> tuple, GameMode mode)
        {
            return tuple.Item2 == mode;
        }
        
        private static float CalculateAnimationSpeedIncrease(float initial, float max, float increment)
        {
            var distance = max - initial;
            return Math.Abs(increment / distance);
        }
    }
}
