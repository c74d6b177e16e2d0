/*
 * Sets an orthographic camera's size once, at Start, so that a chosen world width or height fills
 * the screen.
 */
using UnityEngine;

namespace Garvotor.Seagulls.Generic
{
    public class CameraAspectRatioAdjustmentBehavior : MonoBehaviour
    {
        public ScreenPriorities priority;
        public float screenHeightinUnits;
        public float screenWidthInUnits;
        
        private void Start()
        {
            var renderingCamera = gameObject.GetComponent<Camera>();

            float newOrtographicSize;
            
            if (priority == ScreenPriorities.Width)
            {
                // Orthographic size is half the visible height, and the visible width is that
                // height times the aspect; e.g. a width of 10 at aspect 2 gives size 2.5, showing
                // 10 by 5 units.
                newOrtographicSize = screenWidthInUnits / (renderingCamera.aspect * 2.0f);
            }
            else
            {
                newOrtographicSize = screenHeightinUnits / 2.0f;
            }
            
            renderingCamera.orthographicSize = newOrtographicSize;
        }

        public enum ScreenPriorities
        {
            Height,
            Width
        }
    }
}
