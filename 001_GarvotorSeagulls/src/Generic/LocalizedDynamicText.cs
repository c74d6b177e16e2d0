/*
 * Fills a UI Text, found on the object or among its children, by formatting values into the format
 * string returned by the inherited GetLocalizedText.
 */
using Garvotor.UnityTranslationClient;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Seagulls.Generic
{
    public class LocalizedDynamicText : LocalizedTextBehaviour
    {
        private Text myText;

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
            // The Text is looked up again here so that a call made before Start still finds it.
            Assigntext();

            myText.text = string.Format(GetLocalizedText(), value);
        }
    }
}
