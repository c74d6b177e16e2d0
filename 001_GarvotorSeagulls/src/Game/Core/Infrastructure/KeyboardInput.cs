/*
 * Builds keyboard input streams from a timeline, polling Unity's Input on each tick, so nothing is
 * emitted while the timeline is silent. The arrow keys give press events, and Sideways gives a
 * signed horizontal amount on every tick.
 */
using System;
using Garvotor.Seagulls.Game.Core.Domain.Services;
using UniRx;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Core.Infrastructure
{
    public class KeyboardInput : InputService
    {
        private Touch actualTouch;
        private Vector3 actualPosition;
        private Vector3 prevPosition;
        private Vector2 initialTouch;
        private readonly float keyboardHorizontalMovement;
        private readonly IObservable<float> time;

        public KeyboardInput(float keyboardHorizontalMovement, IObservable<float> timeline)
        {
            this.keyboardHorizontalMovement = keyboardHorizontalMovement;
            time = timeline;
            
            Up = OnKeyDown(KeyCode.UpArrow);
            Down = OnKeyDown(KeyCode.DownArrow);
            Left = OnKeyDown(KeyCode.LeftArrow);
            Right = OnKeyDown(KeyCode.RightArrow);
            Sideways = SidewaysInput();
        }

        public IObservable<Unit> Up { get; }
        public IObservable<Unit> Down { get; }
        public IObservable<Unit> Left { get; }
        public IObservable<Unit> Right { get; }
        public IObservable<float> Sideways { get; }
        /// <summary>
        /// GetKeyDown is true only in the frame the key went down, so a press is seen only if a
        /// tick falls in that frame.
        /// </summary>
        public IObservable<Unit> OnKeyDown(KeyCode keyCode) => time.Where(_ => Input.GetKeyDown(keyCode)).AsUnitObservable();

        private IObservable<float> SidewaysInput() => time.Select(_ =>
        {
            // Holding both arrows cancels out to 0; with keyboardHorizontalMovement 0.5, left
            // alone gives -2.
            var left = Input.GetKey(KeyCode.LeftArrow) ? -4 * keyboardHorizontalMovement : 0f;
            var right = Input.GetKey(KeyCode.RightArrow) ? 4 * keyboardHorizontalMovement : 0f; 
            return left + right;
        });
    }
}
