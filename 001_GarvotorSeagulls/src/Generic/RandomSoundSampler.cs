/*
 * Plays a clip from Samples on the AudioSource of the same GameObject, chosen either by PickOne or
 * by index. The source is fetched on the first play.
 */
using UnityEngine;

namespace Garvotor.Seagulls.Generic
{
    public class RandomSoundSampler : MonoBehaviour
    {
        private AudioSource audioSource;
        public AudioClip[] Samples;

        public void PlayRandom()
        {
            LoadSource();
            audioSource.clip = Samples.PickOne();
            audioSource.Play();
        }

        public void Play(int index)
        {
            LoadSource();
            audioSource.clip = Samples[index];
            audioSource.Play();
        }

        /// <summary>
        /// Caches the component, so GetComponent runs only while the field is still null.
        /// </summary>
        private void LoadSource()
        {
            if (audioSource == null)
            {
                audioSource = GetComponent<AudioSource>();
            }
        }
    }
}
