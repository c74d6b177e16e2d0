/*
 * Unity view for the Bonzo tutorial overlay. It switches its canvas on and off and turns a
 * normalised fade value into the canvas alpha, with the display time set in the inspector.
 */
using Garvotor.Seagulls.Game.Delivery.View.Animations;
using TMPro;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Delivery.View
{
    public class BonzoTutorialBehaviour : MonoBehaviour
    {
        [SerializeField] private CanvasGroup canvas;
        [SerializeField] private float timeOnScreen;
        [SerializeField] private TextMeshProUGUI title;
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private FontSetterBehaviour fontSetter;

        public void Awake()
        {
            // Change is called once, when the component wakes.
            fontSetter.Change();
        }

        public float TimeOnScreen => timeOnScreen;

        public void Show()
        {
            canvas.gameObject.SetActive(true);
        }

        public void Fade(float normalizedValue)
        {
            // 0 gives full opacity and 1 full transparency; for example, 0.25 gives an alpha of
            // 0.75.
            canvas.alpha = 1 - normalizedValue;
        }

        public void Hide()
        {
            canvas.gameObject.SetActive(false);
        }
    }
}
