/*
 * Wires its required Button so that a click calls Application.Quit; RequireComponent ensures that
 * the GetComponent lookup in Start finds a Button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Seagulls.Generic
{
    [RequireComponent(typeof(Button))]
    public class ExitGameBehavior : MonoBehaviour
    {
        private Button exitButton;

        private void Start()
        {
            exitButton = GetComponent<Button>();
            exitButton.onClick.AddListener(OnExit);
        }

        private static void OnExit()
        {
            Application.Quit();
        }
    }
}
