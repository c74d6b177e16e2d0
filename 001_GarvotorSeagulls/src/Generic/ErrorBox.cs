/*
 * Activates a message panel with coloured text and returns the stream of OK-button clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;

namespace Garvotor.Seagulls.Generic
{
    public class ErrorBox : MonoBehaviour
    {
        public Text messageText;
        public Button okButton;

        public IObservable<Unit> ShowWarning(string warningMessage)
        {
            // The colour is yellow blended 25% toward black; ShowError does the same with red.
            return ShowMessage(warningMessage, Color.Lerp(Color.yellow, Color.black, 0.25f));
        }

        public IObservable<Unit> ShowError(string errorMessage)
        {
            return ShowMessage(errorMessage, Color.Lerp(Color.red, Color.black, 0.25f));
        }

        public IObservable<Unit> ShowMessage(string message, Color color)
        {
            gameObject.SetActive(true);
            messageText.text = message;
            messageText.color = color;

            // The panel is hidden by the Do side effect, so a click closes it only while someone
            // is subscribed to the returned stream.
            return okButton.OnClickAsObservable().Do(_ => gameObject.SetActive(false));
        }
    }
}
