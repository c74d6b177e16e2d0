/*
 * Sets the sound button's sprite and the audio mixer snapshot once at start from the global mute
 * flag, so both match a mute chosen before this object loaded.
 */
using Garvotor.Seagulls.Game.Delivery.View.SoundEffects;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Garvotor.Seagulls.Game.Delivery.View
{
    public class EnableMuteSoundBehavior : MonoBehaviour
    {
        public AudioMixer AudioMixer;
        public Sprite SoundOff;
        public Sprite SoundOn;
        
        private Image buttonImage;
        private bool soundEnabled = true;
    
    
        /// <summary>
        /// Applies the current mute state: the mute snapshot and sound-off sprite when muted, the
        /// active ones otherwise.
        /// </summary>
        void Start()
        {
            buttonImage = GetComponent<Image>();
        
            if (UnitySoundSystem.Mute)
            {
                soundEnabled = false;
                buttonImage.overrideSprite = SoundOff;
                // FindSnapshot looks snapshots up by name, so the mixer needs snapshots called
                // "Mute" and "Active". TransitionTo(0f) switches to the snapshot immediately, with
                // no fade.
                AudioMixer.FindSnapshot("Mute").TransitionTo(0f);
            }
            else
            {
                soundEnabled = true;
                buttonImage.overrideSprite = SoundOn;
                AudioMixer.FindSnapshot("Active").TransitionTo(0f);
            }
        }
    }
}
