/*
 * Makes the Button on this GameObject load the start scene from ScenesConfiguration on each click;
 * RequireComponent guarantees that Start finds that Button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Garvotor.Seagulls.Game.Delivery.View
{
    [RequireComponent(typeof(Button))]
    public class HomeGameButtonComponent : UnityEngine.MonoBehaviour
    {
        private Button button;

        private void Start()
        {
            button = GetComponent<Button>();
            button.onClick.AddListener(OnClick);
        }

        private static void OnClick()
        {
            SceneManager.LoadScene(ScenesConfiguration.Start.SceneName);
        }
    }
}
