/*
 * MonoBehaviour for an editor ad prefab. It writes the provider and ad unit ids into Text labels
 * and lets callers attach actions to the close and click buttons. Awake already wires both buttons
 * to log messages that carry the object's name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Ads.UnityEditorAds.Abstractions {
    public abstract class UnityEditorAdView : MonoBehaviour {

        [SerializeField]
        Text providerId = null;
        [SerializeField]
        Text adUnitId = null;
        [SerializeField]
        Button close = null;
        [SerializeField]
        Button click = null;

        virtual protected void Awake() {
            AddCloseButtonHandler(() => Debug.Log(string.Format("{0} closed", name)));
            AddClickButtonHandler(() => Debug.Log(string.Format("{0} clicked", name)));
        }

        public void SetAdUnitId(string id) {
            adUnitId.text = "Ad Unit ID: " + id;
        }

        public void SetProviderId(string id) {
            providerId.text = "Provider ID: " + id;
        }

        /// <summary>
        /// Each call adds another listener alongside the logging one from Awake, and nothing is
        /// added when the button is unassigned.
        /// </summary>
        public void AddCloseButtonHandler(Action onClose) {
            if (close != null) {
                close.onClick.AddListener(() => {
                    onClose();
                });
            }
        }

        public void AddClickButtonHandler(Action onClick) {
            if (click != null) {
                click.onClick.AddListener(() => {
                    onClick();
                });
            }
        }
    }
}
