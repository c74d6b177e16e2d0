/*
 * Shows one of four tutorial arrows at a time on a UI panel and fades the panel in. A caller picks
 * the arrow through one of the ShowArrow methods, which also resets the panel's CanvasGroup alpha
 * to zero. Every frame, Update then raises the alpha until it reaches ArrowMaxAlpha. Deactivate
 * hides the whole panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Seagulls.Game.Delivery.View
{
    public class WillyTutorialBehavior : MonoBehaviour
    {
        /// <summary>
        /// Seconds the alpha would take to climb from 0 to 1. For example, 0.5 adds 2 per second,
        /// so an ArrowMaxAlpha of 0.8 is reached after 0.4 seconds.
        /// </summary>
        public float TimeAlpha;
        /// <summary>
        /// Ceiling for the fade, reapplied every frame once reached.
        /// </summary>
        public float ArrowMaxAlpha;
        public float TimeShowRightArrow;
        public float TimeShowLeftArrow;
        public float TimeShowUpArrow;
        public float TimeShowDownArrow;
        public float TimeToDeactivate;
        
        public Image ArrowRight;
        public Image ArrowLeft;
        public Image ArrowUp;
        public Image ArrowDown;

        /// <summary>
        /// Taken from this object in Start. LerpAlpha reads it every frame, so a CanvasGroup must
        /// sit on the same object.
        /// </summary>
        private CanvasGroup canvasGroup;
        
        private void Start()
        {
            canvasGroup = GetComponent<CanvasGroup>();
        }

        private void Update()
        {
            LerpAlpha();
        }

        private void LerpAlpha()
        {
            // Frame-rate independent step: deltaTime over TimeAlpha gives the same fade duration
            // at any frame rate.
            canvasGroup.alpha += Time.deltaTime / TimeAlpha;

            if (canvasGroup.alpha > ArrowMaxAlpha)
            {
                canvasGroup.alpha = ArrowMaxAlpha;
            }
        }

        public void ShowArrowRight()
        {
            // Restarting at zero makes the newly chosen arrow fade in, even when another arrow had
            // already finished fading.
            canvasGroup.alpha = 0f;
            // Each Show method activates exactly one arrow and hides the other three, so only one
            // direction is visible.
            ArrowRight.gameObject.SetActive(true);
            ArrowLeft.gameObject.SetActive(false);
            ArrowUp.gameObject.SetActive(false);
            ArrowDown.gameObject.SetActive(false);
        }
        
        public void ShowArrowLeft()
        {
            canvasGroup.alpha = 0f;
            ArrowRight.gameObject.SetActive(false);
            ArrowLeft.gameObject.SetActive(true);
            ArrowUp.gameObject.SetActive(false);
            ArrowDown.gameObject.SetActive(false);
        }
        
        public void ShowArrowUp()
        {
            canvasGroup.alpha = 0f;
            ArrowRight.gameObject.SetActive(false);
            ArrowLeft.gameObject.SetActive(false);
            ArrowUp.gameObject.SetActive(true);
            ArrowDown.gameObject.SetActive(false);
        }
        
        public void ShowArrowDown()
        {
            canvasGroup.alpha = 0f;
            ArrowRight.gameObject.SetActive(false);
            ArrowLeft.gameObject.SetActive(false);
            ArrowUp.gameObject.SetActive(false);
            ArrowDown.gameObject.SetActive(true);
        }

        public void Deactivate()
        {
            // Turning off the whole object also stops Update, so the fade halts until the object
            // is activated again.
            gameObject.SetActive(false);
        }
    }
}
