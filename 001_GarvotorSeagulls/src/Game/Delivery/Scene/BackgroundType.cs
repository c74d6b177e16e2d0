/*
 * Inspector-serializable pair of a GameMode and the Material used for its background.
 */
using UnityEngine;
using Garvotor.Seagulls.Game.Core.Domain;
using System;

namespace Garvotor.Seagulls.Game.Delivery.Scene
{
    [Serializable]
    public struct BackgroundType
    {
        public GameMode Mode;
        public Material Material;
    }
}
