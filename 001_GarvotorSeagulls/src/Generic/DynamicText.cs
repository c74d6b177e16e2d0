/*
 * Fills a UI Text, found on the object or else among its children, by formatting the given values
 * through TextFormat with string.Format.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Seagulls.Generic
{
    public class DynamicText : MonoBehaviour
    {
        private Text myText;
        public string TextFormat;

        private void Start()
        {
            Assigntext();
        }

        private void Assigntext()
        {
            if (myText == null)
            {
                myText = GetComponent<Text>();
                if (myText == null) myText = GetComponentInChildren<Text>();
            }
        }

        public void UpdateDisplay(params object[] value)
        {
            // The Text is looked up again here so that UpdateDisplay still works when it is called
            // before Start has run.
            Assigntext();

            myText.text = string.Format(TextFormat, value);
        }
    }
}
