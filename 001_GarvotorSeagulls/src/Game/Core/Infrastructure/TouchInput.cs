/*
 * Turns the per-frame timeline into touch gestures by flattening the current touches on each tick
 * into one shared stream. A touch that begins outside the top band of the screen is followed by
 * its finger id until it ends. Its first movement that passes the distance rule for its dominant
 * axis becomes one Up, Down, Left or Right signal. Sideways reports the horizontal delta of every
 * touch on every tick, and 0 when the touch is not moving.
 */
using System;
using Garvotor.Seagulls.Game.Core.Domain.Services;
using UniRx;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Core.Infrastructure {
    public class TouchInput : InputService {

        Touch actualTouch;
        Vector3 actualPosition;
        Vector3 prevPosition;
        Vector2 initialTouch;
        /// <summary>
        /// Computed once from Screen.height at construction. Screen y grows upward, so this band is
        /// the top 20% of the screen, and it does not follow later resolution changes.
        /// </summary>
        readonly float unplayablePortion = Screen.height * 0.2f;
        readonly float minimumSwipeVerticalDistance;
        readonly float minimumSwipeHorizontalDistance;
        readonly float minimumVerticalSwipeAngle;

        enum Swipe {
            None,
            Up,
            Down,
            Left,
            Right
        }

        public TouchInput(float minimumSwipeVerticalDistance, float minimumSwipeHorizontalDistance, float minimumVerticalSwipeAngle,
            IObservable<float> timeline) {
            this.minimumSwipeVerticalDistance = minimumSwipeVerticalDistance;
            this.minimumSwipeHorizontalDistance = minimumSwipeHorizontalDistance;
            this.minimumVerticalSwipeAngle = minimumVerticalSwipeAngle;

            // Share lets the swipe pipeline, each per-finger tracker and Sideways use one
            // subscription to the timeline instead of one each.
            var touches = timeline.SelectMany(_ => Input.touches).Share();

            var swipes = touches
                .Where(t => t.position.y < Screen.height - unplayablePortion)
                .Where(t => t.phase == TouchPhase.Began)
                .SelectMany(t => DetectSwipeForFinger(touches, t.fingerId, t.position))
                .Share();

            Up = swipes.Where(x => x == Swipe.Up).AsUnitObservable();
            Down = swipes.Where(x => x == Swipe.Down).AsUnitObservable();
            Left = swipes.Where(x => x == Swipe.Left).AsUnitObservable();
            Right = swipes.Where(x => x == Swipe.Right).AsUnitObservable();

            Sideways = touches.Select(touch => touch.phase == TouchPhase.Moved ? touch.deltaPosition.x : 0);
        }

        public IObservable<Unit> Up { get; }
        public IObservable<Unit> Down { get; }
        public IObservable<Unit> Left { get; }
        public IObservable<Unit> Right { get; }
        public IObservable<float> Sideways { get; }

        IObservable<Swipe> DetectSwipeForFinger(IObservable<Touch> touches, int finger, Vector2 initialPosition) {
            // FirstOrDefault stops after the first real swipe, so one touch yields at most one. A
            // touch that ends without a swipe emits None, which the direction filters discard.
            return TouchesToSwipes(TouchesForFinger(touches, finger), initialPosition).FirstOrDefault(s => s != Swipe.None);
        }

        IObservable<Swipe> TouchesToSwipes(IObservable<Touch> touches, Vector2 initialPosition) {
            return touches
                .Where(t => t.phase == TouchPhase.Moved)
                .Select(t => CheckSwipe(initialPosition, t));
        }

        /// <summary>
        /// TakeWhile completes on the Ended touch itself, so the touch's final position is never
        /// checked.
        /// </summary>
        static IObservable<Touch> TouchesForFinger(IObservable<Touch> touches, int detectOnFinger) {
            return touches
                .Where(t => t.fingerId == detectOnFinger)
                .TakeWhile(t => t.phase != TouchPhase.Ended);
        }

        static bool IsSwipe(float initial, float current, float minimum) {
            var magnitude = Mathf.Abs(initial - current);
            // The test is strictly greater, so a movement exactly equal to the minimum is not a
            // swipe.
            return magnitude > minimum;
        }

        static Swipe LeftOrRight(float initialHorizontalPosition, float currentHorizontalPosition) {
            return initialHorizontalPosition < currentHorizontalPosition ? Swipe.Right : Swipe.Left;
        }

        static Swipe UpOrDown(float initialVerticalPosition, float currentVerticalPosition) {
            return initialVerticalPosition < currentVerticalPosition ? Swipe.Up : Swipe.Down;
        }

        Swipe CheckSwipe(Vector2 initialPosition, Touch touch) {
            var verticalSwipe = DetectVerticalSwipe(initialPosition.y, touch.position.y);
            var horizontalSwipe = DetectHorizontalSwipe(initialPosition.x, touch.position.x);
            // The angle test decides the axis. If the movement on that axis does not yet exceed
            // its minimum, the result is None, even when the other axis would qualify.
            return IsVerticalSwipe(initialPosition, touch.position) ? verticalSwipe : horizontalSwipe;
        }

        bool IsVerticalSwipe(Vector2 startPosition, Vector2 finalPosition) {
            var direction = finalPosition - startPosition;
            // The angle to the left direction lies between 0 and 180. With a minimum of 45, a
            // movement straight up gives 90 and counts as vertical, while (10, 1) gives about 174
            // and counts as horizontal.
            var angle = Math.Abs(Vector2.Angle(direction, Vector2.left));
            return minimumVerticalSwipeAngle <= angle && angle < (180.0f - minimumVerticalSwipeAngle);
        }

        Swipe DetectHorizontalSwipe(float initialPositionX, float positionX) {
            return IsSwipe(initialPositionX, positionX, minimumSwipeHorizontalDistance)
                ? LeftOrRight(initialPositionX, positionX)
                : Swipe.None;
        }

        Swipe DetectVerticalSwipe(float initialPositionY, float positionY) {
            return IsSwipe(initialPositionY, positionY, minimumSwipeVerticalDistance)
                ? UpOrDown(initialPositionY, positionY)
                : Swipe.None;
        }
    }
}
