/*
 * Inspector entry pairing a power-up type with the sprite that GameFlowBehavior gives its timer.
 */
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Delivery.View
{
    [System.Serializable]
    public class PowerupSprite
    {
        public PowerUpType Powerup;
        public Sprite Sprite;
    }
}
