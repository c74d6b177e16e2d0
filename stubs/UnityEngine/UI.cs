// Stand-in for the Unity engine's UI (UnityEngine.Events, UnityEngine.UI, TMPro): widgets keep what they are told.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    /// <summary>
    /// UI widgets kept as plain state: events hold listener lists and widgets store what they are
    /// set to, with no drawing.
    /// </summary>
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void RemoveListener(UnityAction call) => listeners.Remove(call);

        public void Invoke()
        {
            foreach (var listener in listeners.ToArray()) listener();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Graphic : EventSystems.UIBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }

        public Sprite overrideSprite { get; set; }

        private float fill = 1f;

        /// <summary>Clamped to 0..1, as the engine does.</summary>
        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp01(value);
        }
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class Selectable : EventSystems.UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    /// <summary>onClick.Invoke() is the click; the host checks that the button is active and interactable.</summary>
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    /// <summary>The value stays within 0 and maxValue, as the engine clamps it.</summary>
    public class Slider : Selectable
    {
        private float valueField;

        public float maxValue { get; set; } = 1f;

        public float value
        {
            get { return valueField; }
            // The lower bound is always 0 here; Unity's Slider clamps between its minValue and
            // maxValue.
            set { valueField = Mathf.Clamp(value, 0f, maxValue); }
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        public string text { get; set; } = "";

        public TMP_FontAsset font { get; set; }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_FontAsset : UnityEngine.Object
    {
    }
}
