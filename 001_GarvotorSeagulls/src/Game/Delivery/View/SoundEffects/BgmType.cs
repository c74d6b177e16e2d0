/*
 * Serializable ids for the main and gameplay background music clips.
 */
using UnityEngine;
using System;

namespace Garvotor.Seagulls.Game.Delivery.View.SoundEffects
{
    [Serializable]
    public enum BgmType
    {
        MainClip,
        GameplayClip,
    }
}
