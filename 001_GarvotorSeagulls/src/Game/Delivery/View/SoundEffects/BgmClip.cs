/*
 * Inspector entry pairing a music type with the AudioSource that plays it.
 */
using System;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Delivery.View.SoundEffects
{
    [Serializable]
    public class BgmClip
    {
        public BgmType Type;
        public AudioSource ClipSource;
    }
}
