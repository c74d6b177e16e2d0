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
        /// soundEnabled is always true when Start runs, so this always applies the mute snapshot
        /// and sound-off sprite.
        /// </summary>
        void Start()
        {
            buttonImage = GetComponent<Image>();
        
            if (soundEnabled)
            {
                soundEnabled = false;
                buttonImage.overrideSprite = SoundOff;
                // Transition time 0 switches the mixer snapshot at once.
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
