/*
 * Holds the player's particle systems and offers one call per effect to start or stop it, which
 * PlayerAnimation uses as movement, power-up and mode events arrive. Each method uses its assigned
 * field directly, with no null check.
 */
using UnityEngine;

namespace Garvotor.Seagulls.Game.Delivery.Scene
{
    public class PlayerEffects : MonoBehaviour
    {
        public ParticleSystem StunVfx;
        public ParticleSystem RollVfx;
        public ParticleSystem CoinVfx;
        public ParticleSystem HitVfx;
        public ParticleSystem HitFloorVfx;
        public ParticleSystem BonzoModeVfx;
        public ParticleSystem TransistionModeVfx;
        public ParticleSystem PickupVfx;
        public ParticleSystem SuperJumpVfx;
        public ParticleSystem MagnetVfx;

        public void PlayStun()
        {
            StunVfx.Play();
        }

        public void PlayRoll()
        {
            RollVfx.Play();
        }

        public void PlayHit()
        {
            HitVfx.Play();
        }

        public void PlayCoin()
        {
            CoinVfx.Play();
        }

        public void PlayHitFloor()
        {
            HitFloorVfx.Play();
        }
        
        public void PlayBonzoModeWind()
        {
            BonzoModeVfx.Play();
        }

        public void PlayTransistionMode()
        {
            TransistionModeVfx.Play();
        }

        public void PlayPickupEffect()
        {
            PickupVfx.Play();
        }

        public void PlaySuperJump()
        {
            SuperJumpVfx.Play();
        }

        public void PlayMagnetEffect()
        {
            MagnetVfx.Play();
        }

        /// <summary>
        /// Clear before Stop removes the particles already on screen, so the stun vanishes at once.
        /// StopRoll and StopMagnetEffect only call Stop, which lets existing particles live out
        /// their lifetime.
        /// </summary>
        public void StopStun()
        {
            StunVfx.Clear();
            StunVfx.Stop();
        }
        
        public void StopRoll()
        {
            RollVfx.Stop();
        }

        public void StopMagnetEffect()
        {
            MagnetVfx.Stop();
        }
        
        /// <summary>
        /// Uses the same clear-then-stop as StopStun. PlayerAnimation also pauses and plays
        /// BonzoModeVfx directly.
        /// </summary>
        public void StopBonzoModeWind()
        {
            BonzoModeVfx.Clear();
            BonzoModeVfx.Stop();
        }
    }
}
