/*
 * Simulates the runner's height with a small state machine driven by frame times. Jump, Roll and
 * InterruptJump set velocity, acceleration and state. Each tick outside Standing integrates
 * acceleration, then velocity, and turns a rising jump into a fall once it starts to descend;
 * CheckFall then keeps the runner from sinking below the detected floor. Ground and Unground are
 * counted as landable surfaces are entered and left, so the runner falls only when none remain.
 * Snapped floor positions go out through a separate subject merged into Movement.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using Garvotor.Seagulls.Game.Core.Domain.Services;
using Garvotor.Seagulls.Game.Delivery.View.SoundEffects;

namespace Garvotor.Seagulls.Game.Core.Domain.Movement
{
    public class VerticalMovement
    {
        readonly ISubject<float> adjustedPositions = new Subject<float>();

        readonly IObserver<MovementState> onMovementChange;

        readonly IObserver<SfxEvents> onSfxEvent;

        readonly LandableDetection landableDetection;
        readonly PowerUps powerUps;

        readonly float jumpSpeed;
        readonly float bootsJumpSpeed;
        readonly float rollSpeed;

        readonly float gravity;
        readonly float standUpAcceleration;
        readonly float cancelJumpAcceleration;
        readonly float cancelRollAcceleration;
        readonly float initialPosition;
        
        VerticalMovementState currentState;
        int landableCount;
        bool fromRoll;

        float position;
        float velocity;
        float acceleration;
        
        float previousDetectedfloor;
        
        public VerticalMovement(IObservable<float> timeline, IObserver<MovementState> onMovementChange, IObserver<SfxEvents> onSfxEvent,
            LandableDetection landableDetection, PowerUps powerUps, float initialPosition,
            float jumpSpeed, float bootsJumpSpeed, float gravity, float cancelJumpAcceleration,
            float cancelRollAcceleration, float rollSpeed, float standUpAcceleration)
        {
            this.landableDetection = landableDetection;
            this.powerUps = powerUps;
            this.jumpSpeed = jumpSpeed;
            this.bootsJumpSpeed = bootsJumpSpeed;
            this.initialPosition = initialPosition;
            // Gravity, the jump-cancel acceleration and the roll speed are given as magnitudes and
            // stored negated, so upward is positive; the roll-cancel and stand-up accelerations
            // keep their sign.
            this.gravity = -gravity;
            this.cancelJumpAcceleration = -cancelJumpAcceleration;
            this.cancelRollAcceleration = cancelRollAcceleration;
            this.rollSpeed = -rollSpeed;
            this.standUpAcceleration = standUpAcceleration;

            this.onMovementChange = onMovementChange;
            this.onSfxEvent = onSfxEvent;

            position = initialPosition;

            // No tick passes while Standing, so position stays where Ground or CheckFall last put
            // it.
            Movement = timeline.Where(_ => currentState != VerticalMovementState.Standing)
                .Do(IntegrateAcceleration)
                .Do(IntegrateVelocity)
                .Do(UpdateState)
                .Select(p => position)
                .Do(CheckFall)
                .Merge(adjustedPositions)
                .Share();
        }

        public IObservable<float> Movement { get; }

        /// <summary>
        /// Each call counts one more landable and reads the floor again; Landed is reported
        /// whatever the state.
        /// </summary>
        public void Ground()
        {
            landableCount++;
            previousDetectedfloor = landableDetection.DetectLandable();
            
            if (currentState == VerticalMovementState.Falling)
            {
                currentState = VerticalMovementState.Standing;
                velocity = 0;
                position = previousDetectedfloor + initialPosition;
                adjustedPositions.OnNext(position);
                PlayHitFloorSfx();
            }
            else if (currentState == VerticalMovementState.CancelJump)
            {
                currentState = VerticalMovementState.Standing;
                velocity = 0;
                position = previousDetectedfloor + initialPosition;
                adjustedPositions.OnNext(position);
                PlayHitFloorSfx();
                // The state is already Standing, so Roll takes its standing branch and starts a
                // roll on landing.
                Roll();
            }
            
            onMovementChange.OnNext(MovementState.Landed);
        }

        public void Unground()
        {
            landableCount--;
            
            // A count of 0 means no landable is left under the runner; with two overlapping, the
            // first Unground keeps the runner standing.
            if (currentState == VerticalMovementState.Standing && landableCount <= 0)
            {
                acceleration = gravity;
                ToFallingState();
            }
            else if (currentState == VerticalMovementState.Rolling && landableCount <= 0)
            {
                acceleration = gravity;
                velocity = 0;
                ToFallingState();
                // Set after ToFallingState and used once by PlayHitFloorSfx, so a fall that starts
                // from a roll lands without the grounded sound.
                fromRoll = true;
            }
            else if (currentState == VerticalMovementState.CancelRoll && landableCount <= 0)
            {
                // Setting Standing first lets Jump take its standing branch with full jump speed.
                currentState = VerticalMovementState.Standing;
                Jump();
            }
        }

        public void Jump()
        {
            if (currentState == VerticalMovementState.Standing)
            {
                acceleration = gravity;
                // Boots are checked only at take-off, and a paused boots power-up counts as
                // inactive here.
                velocity = powerUps.IsActive(PowerUpType.Boots) ? bootsJumpSpeed : jumpSpeed;
                ToJumpingState();
            }
            else if (currentState == VerticalMovementState.Rolling)
            {
                // The roll is held with cancelRollAcceleration, and the jump itself happens in
                // Unground once no landable remains.
                acceleration = cancelRollAcceleration;
                velocity = 0;
                currentState = VerticalMovementState.CancelRoll;
            }
        }

        public void Roll()
        {
            if (currentState == VerticalMovementState.Standing)
            {
                acceleration = standUpAcceleration;
                velocity = rollSpeed;
                ToRollingState();
            }
            else if (currentState == VerticalMovementState.Jumping)
            {
                acceleration = cancelJumpAcceleration;
                velocity = 0;
                currentState = VerticalMovementState.CancelJump;
            }
            else if (currentState == VerticalMovementState.Falling)
            {
                // Unlike the jumping branch, velocity is kept, so the downward push adds to the
                // fall already under way.
                acceleration = cancelJumpAcceleration;
                currentState = VerticalMovementState.CancelJump;
            }
        }

        /// <summary>
        /// Only a rising or jump-cancelled runner is cut short; velocity is zeroed so the fall
        /// starts from rest.
        /// </summary>
        public void InterruptJump()
        {
            switch (currentState)
            {
                case VerticalMovementState.Jumping:
                case VerticalMovementState.CancelJump:

                  velocity = 0;
                  acceleration = gravity;
                  ToFallingState();
                  break;
            }
        }

        void CheckFall(float pos)
        {
            if (currentState == VerticalMovementState.Falling ||
                currentState == VerticalMovementState.CancelJump)
            {
                // Keeps the runner from dropping below its resting height on the detected floor,
                // then reads the floor again for the next tick.
                if (pos < previousDetectedfloor + initialPosition)
                {
                    velocity = 0;
                    acceleration = gravity;
                    position = previousDetectedfloor + initialPosition;
                    adjustedPositions.OnNext(position);
                }
                previousDetectedfloor = landableDetection.DetectLandable();
            }
        }

        void IntegrateAcceleration(float dt)
        {
            // Acceleration is applied before velocity on each tick: a jump of 10 under gravity 20
            // at dt 0.1 drops to 9 and then moves 0.9.
            velocity += acceleration * dt;
        }

        void IntegrateVelocity(float dt)
        {
            position += velocity * dt;
        }

        void UpdateState(float dt)
        {
            // Apex check: with jumpSpeed 10, gravity 20 and dt 0.1, velocity reaches 0 on the
            // fifth tick and -2 on the sixth, which switches to Falling.
            if (currentState == VerticalMovementState.Jumping && velocity < 0)
                ToFallingState();
        }

        void PlayHitFloorSfx()
        {
            // Uses up the fromRoll flag: the first landing after it is silent and clears the flag.
            if(!fromRoll)
                onSfxEvent.OnNext(SfxEvents.Grounded);
            else
            {
                fromRoll = false;
            }
        }

        void ToJumpingState()
        {
            currentState = VerticalMovementState.Jumping;
            // Boots choose both the super-jump state and the boots jump sound.
            onMovementChange.OnNext(powerUps.IsActive(PowerUpType.Boots) ? MovementState.SuperJumping : MovementState.Jumping);
            onSfxEvent.OnNext(powerUps.IsActive(PowerUpType.Boots) ? SfxEvents.PowerUpBootsJump : SfxEvents.Jump);
        }

        void ToRollingState()
        {
            currentState = VerticalMovementState.Rolling;
            onMovementChange.OnNext(MovementState.Rolling);
        }

        void ToFallingState()
        {
            currentState = VerticalMovementState.Falling;
            onMovementChange.OnNext(MovementState.Falling);
        }

        /// <summary>
        /// Internal phases; the MovementState values sent out are a separate set.
        /// </summary>
        enum VerticalMovementState
        {
            Standing,
            Jumping,
            Falling,
            Rolling,
            CancelJump,
            CancelRoll
        }
    }
}
