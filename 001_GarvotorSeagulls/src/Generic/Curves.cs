/*
 * Steps motion under constant acceleration frame by frame and returns each frame's position as a
 * list.
 */
using System.Collections.Generic;

namespace Garvotor.Seagulls.Generic
{
    public static class Curves
    {
        public static IEnumerable<float> Calculate(int frames, float deltaTime, float withInitialPosition, float withInitialVelocity, float acceleration) 
        {
            var position = withInitialPosition;
            var velocity = withInitialVelocity;
                
            var points = new List<float>();
            for (var i = 0; i < frames; i++)
            {
                // Velocity is updated before position, so each step already uses the new velocity;
                // e.g. position 0, velocity 0, acceleration 1, deltaTime 1 over 2 frames yields 1
                // then 3, and the initial position is not included.
                velocity += acceleration * deltaTime;
                position += velocity * deltaTime;
                points.Add(position);
            }

            return points;
        }

        public static IEnumerable<float> Line(int frames, float deltaTime, float withInitialPosition, float withInitialVelocity)
        {
            return Calculate(frames, deltaTime, withInitialPosition, withInitialVelocity, 0f);
        }
    }
}
