/*
 * Moves the runner between discrete lanes centred on lane 0, sliding it one lane width over
 * moveTime seconds. MoveLeft and MoveRight refuse a step when the surroundings report a blocker,
 * the lane is already at the edge, or a slide is running. Otherwise they change the lane at once,
 * announce the movement state and start a slide that emits interpolated positions on Movement. The
 * observer passed in must also be an observable of MovementState, because the class subscribes to
 * it to know when the runner is falling.
 */
using System;
using System.Linq;
using UnityEngine;
using UniRx;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.Services;
using Garvotor.Seagulls.Game.Delivery.View;

namespace Garvotor.Seagulls.Game.Core.Domain.Movement
{
    public class LaneMovement
    {
        readonly ISubject<float> movement = new Subject<float>();

        readonly int leftmostLane;
        readonly int rightmostLane;
        readonly float speed;
        readonly float laneWidth;
        readonly float moveTime;

        readonly IObservable<float> timeline;
        readonly IObserver<MovementState> onMovementChange;
        readonly Surroundings surroundings;

        MovementState currentMovementState;
        int lane;
        bool moving;
        float position;
        IDisposable slide;

        public LaneMovement(IObservable<float> timeline, IObserver<MovementState> onMovementChange, Surroundings surroundings, float moveTime, int laneCount, float laneWidth)
        {
            this.laneWidth = laneWidth;
            this.timeline = timeline;
            this.onMovementChange = onMovementChange;
            this.moveTime = moveTime;
            this.surroundings = surroundings;
            // With laneCount 3, the lanes run from -1 to 1.
            rightmostLane = laneCount / 2;
            leftmostLane = -laneCount / 2;
            // Units per second, so that a slide covers laneWidth in moveTime: width 2 over 0.5 s
            // gives 4.
            speed = laneWidth / moveTime;
            
            ((IObservable<MovementState>)onMovementChange).Subscribe(current => currentMovementState = current);
        }

        public IObservable<float> Movement => movement;

        public void MoveLeft()
        {
            // The surroundings check runs as an argument before MoveSide's guards, even when the
            // move is then refused; the bounds check is passed as a delegate and runs inside the
            // guard.
            MoveSide(-1, MovementState.MoveLeft,
                CheckLeftSurroundings(), 
                () => lane <= leftmostLane);
        }

        public void MoveRight()
        {
            MoveSide(1, MovementState.MoveRight, 
                CheckRightSurroundings(),
                () => lane >= rightmostLane);
        }

        private bool CheckLeftSurroundings()
        {
            return currentMovementState == MovementState.Falling ? surroundings.CheckLeftFall() : surroundings.CheckLeft(1);
        }
        
        private bool CheckRightSurroundings()
        {
            return currentMovementState == MovementState.Falling ? surroundings.CheckRightFall() : surroundings.CheckRight(1);
        }
        
        private void MoveSide(int direction, MovementState side, bool hasObstacles, Func<bool> outsideBounds)
        {
            if (hasObstacles || outsideBounds() || moving)
                return;
            
            moving = true;
            lane += direction;
            onMovementChange.OnNext(side);
            
            Move(direction);
        }

        public void Reset()
        {
            // A slide still running is dropped, so its completion cannot move the reset position.
            slide?.Dispose();
            moving = false;
            lane = 0;
            position = 0;
            movement.OnNext(position);
        }

        void Move(float direction)
        {
            // Emits position plus elapsed time times speed until moveTime is reached. On
            // completion, position snaps to exactly one lane width further, that value is emitted,
            // and moving clears so the next step can start.
            slide = timeline.Scan(0f, (elapsed, dt) => elapsed + dt)
                .TakeWhile(t => t < moveTime)
                .Select(t => position + t * direction * speed)
                .DoOnCompleted(() => position += direction * laneWidth)
                .DoOnCompleted(() => movement.OnNext(position))
                .DoOnCompleted(() => moving = false)
                .Subscribe(movement.OnNext);
        }
    }
}
