/*
 * Serializable pair of a sound-effect type and the AudioSource that plays it.
 */
using UnityEngine;
using System;
namespace Garvotor.Seagulls.Game.Delivery.View.SoundEffects
{
    [Serializable]
    public class SfxClip
    {
        public SfxType Type;
        public AudioSource ClipSource;
    }
}
