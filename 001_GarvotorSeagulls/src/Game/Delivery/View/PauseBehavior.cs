/*
 * Pause menu view that exposes Resume, Pause, Mute and UnMute clicks as observables for a
 * presenter, and shows or hides the panel when told to. The level-select button is wired here in
 * Start and goes to the start scene without passing through the presenter. Mute and unmute swap
 * which of the two buttons is visible.
 */
using System;
using Garvotor.Seagulls.Game.Delivery.Presentation.UI.Interfaces;
using Garvotor.Seagulls.Game.Delivery.View.SoundEffects;
using UniRx;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Garvotor.Seagulls.Game.Delivery.View
{
    public class PauseBehavior : UnityEngine.MonoBehaviour, PauseView
    {
        public UnityEngine.GameObject PanelElements;
        public Button ResumeButton;
        public Button PauseButton;
        public Button LevelSelectButton;
        public Button MuteButton;
        public Button UnMuteButton;

        public IObservable<Unit> Resume
        {
            get { return ResumeButton.OnClickAsObservable(); }
        }

        public IObservable<Unit> Pause
        {
            get { return PauseButton.OnClickAsObservable(); }
        }

        public IObservable<Unit> Mute
        {
            get { return MuteButton.OnClickAsObservable(); }
        }

        public IObservable<Unit> UnMute
        {
            get { return UnMuteButton.OnClickAsObservable(); }
        }

        private void Start()
        {
            LevelSelectButton.onClick.AddListener(OnReturnToLevelSelect);
        }

        private static void OnReturnToLevelSelect()
        {
            // LoadScene takes effect on the next frame, and UnitySoundSystem keeps its object
            // across scene loads, so the tap sound still plays after this call.
            SceneManager.LoadScene(ScenesConfiguration.Start.SceneName);
            UnitySoundSystem.Instance.PlaySfx(SfxEvents.UiButtonTap);
        }

        public void ShowPanel()
        {
            PanelElements.SetActive(true);
        }

        public void HidePanel()
        {
            PanelElements.SetActive(false);
            UnitySoundSystem.Instance.PlaySfx(SfxEvents.UiButtonBack);
        }

        /// <summary>
        /// After either this call or OnUnMute, only one button of the pair is active, and it offers
        /// the opposite action.
        /// </summary>
        public void OnMute()
        {
            MuteButton.gameObject.SetActive(false);
            UnMuteButton.gameObject.SetActive(true);
        }

        public void OnUnMute()
        {
            MuteButton.gameObject.SetActive(true);
            UnMuteButton.gameObject.SetActive(false);
        }
    }
}
