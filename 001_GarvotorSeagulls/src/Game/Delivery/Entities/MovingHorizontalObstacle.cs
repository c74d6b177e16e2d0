/*
 * Moves an obstacle's moving part back and forth between two limit transforms, in time with the
 * level's movement. Initialize first resets the part. It then computes a start delay from the
 * part's z distance and the level speed, and waits out that delay on the supplied timeline. After
 * that the part moves on every timeline tick until the component is disabled.
 */
using System;
using Garvotor.Seagulls.Game.Core.Infrastructure;
using Garvotor.Seagulls.Metagame.Core.Infrastructure.Metrics;
using Garvotor.Seagulls.Game.Delivery.Presentation.Game;
using Garvotor.Seagulls.Game.Delivery.Presentation.UI;
using Garvotor.Seagulls.Game.Delivery.Scene;
using Garvotor.Seagulls.Game.Delivery.View;
using Garvotor.Seagulls.Generic;
using Garvotor.Seagulls.Metagame.Core;
using NFluent;
using UniRx;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Delivery.Entities
{
    public class MovingHorizontalObstacle : MonoBehaviour
    {
        public Transform LeftLimit;
        public Transform RightLimit;
        public Transform MovingPart;
        public AutoRotate WheelRotator;
        
        private bool moveRight = false;
        private float sleepForSeconds;
        private float movementSpeed;
        private Vector3 originalPosition;

        private void Awake()
        {
            // Captured once, so each Initialize can put the part back where it was placed in the
            // scene.
            originalPosition = MovingPart.localPosition;
        }

        public void Initialize(IObservable<float> timeline, float movementSpeed, float levelSpeed)
        {
            this.movementSpeed = movementSpeed;
            MovingPart.localPosition = originalPosition;

            var sleepTime = CalculateInitialSleepTime(levelSpeed);
            // Sums the frame deltas and starts moving on the first frame after the total exceeds
            // sleepTime; First then completes the delay stream, which a disable also ends.
            timeline
                .Scan(0f, (acc, dt) => dt + acc)
                .First(tt => tt > sleepTime)
                .TakeUntilDisable(this)

                .Subscribe(_ =>
                    timeline
                        .TakeUntilDisable(this)
                        .Subscribe(Move));
        }

        private float CalculateInitialSleepTime(float levelSpeed)
        {
            // A full back-and-forth trip covers twice the gap between the limits; limits at -2 and
            // 2 give 8.
            var repositionDistance = Math.Abs((LeftLimit.localPosition.x - RightLimit.localPosition.x) * 2f);
            var initialDistance = Math.Abs(MovingPart.position.z / levelSpeed);

            var repositionTime = repositionDistance / movementSpeed;
            var instantiationTime = initialDistance / repositionTime;

            // Keeps only the fractional trip count. With a trip of 8 at speed 4 taking 2 seconds,
            // and z 30 at level speed 10 taking 3 seconds, that is 1.5 trips: fraction 0.5, so the
            // part sleeps 1 second.
            var timeSinceLastReposition = Mathf.Repeat(instantiationTime, 1);
            var sleepTime = repositionTime * timeSinceLastReposition;
            return sleepTime;
        }

        void Move(float deltaTime)
        {
            // Limits are checked in world space; reaching or passing one flips the direction and
            // the wheel. moveRight starts false, so the first movement is leftward.
            if (MovingPart.position.x >= RightLimit.position.x)
            {
                moveRight = false;
                InvertWheelRotation();
            }

            if (MovingPart.position.x <= LeftLimit.position.x)
            {
                moveRight = true;
                InvertWheelRotation();
            }

            var direction = moveRight ? Vector3.right : -Vector3.right;
            MovingPart.Translate(direction * movementSpeed * deltaTime);
        }

        private void InvertWheelRotation()
        {
            WheelRotator.InvertRotationAxis();
        }
    }
}
