/*
 * Drives how the player looks on screen. It moves the transform on x and y and turns movement
 * states into Willy animator triggers with sounds and particle effects. It also shows or hides the
 * power-up props and swaps the Willy and Bonzo models when the mode changes. Particle effects go
 * through the PlayerEffects component fetched in Start, so every effect-using method depends on
 * Start having run. The run speed and the current mode are kept here so that the Willy animator
 * gets its speed back after a switch and Bonzo pausing is ignored in Willy mode.
 */
using System;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.Movement;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using Garvotor.Seagulls.Game.Delivery.View.SoundEffects;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Delivery.Scene
{
    public class PlayerAnimation : MonoBehaviour
    {
        /// <summary>
        /// The two models are swapped by OnChangeMode, and each has its own animator below, which
        /// only reacts while its model is shown.
        /// </summary>
        public GameObject WillyModel;
        public GameObject BonzoModel;
        public Animator WillyAnimator;
        public Animator BonzoAnimator;
        public SkinnedMeshRenderer PowerupBoots;
        public SkinnedMeshRenderer PowerupMagnet;
        /// <summary>
        /// Length of the downward raycast in AnimateDie. A collider hit within this distance
        /// selects the low death animation.
        /// </summary>
        public float FloorDetectionDistance = 1.2f;

        private const string JumpAnimationTrigger = "Jump";
        private const string RollAnimationTrigger = "Roll";
        private const string LoseAnimationTrigger = "DieLow";
        private const string LoseAnimationHighTrigger = "DieHigh";
        private const string MoveRightTrigger = "MoveRight";
        private const string MoveLeftTrigger = "MoveLeft";
        private const string AnimationIndex = "Index";
        private const string RunSpeedParameter = "RunSpeed";
        private const string DieBonzo = "Die";
        private const string Revive = "Revive";

        /// <summary>
        /// Random.Range with int arguments returns 1 to 99 because the upper bound is exclusive,
        /// and the result is converted to float. The same value sets the animator's Index parameter
        /// and picks the sound.
        /// </summary>
        private static float RandomizeAnimationIndex => UnityEngine.Random.Range(1, 100);

        private bool isRolling;
        private float blockHitElapsed;
        /// <summary>
        /// Starts at 1 and grows only through OnSpeedIncreased.
        /// </summary>
        private float runSpeed = 1;
        /// <summary>
        /// True until the first switch to Willy mode, so that opening switch plays no transition
        /// effect.
        /// </summary>
        private bool firstTimeSwitch = true;
        /// <summary>
        /// Stays false until OnChangeMode first receives WillyMode. While it is true,
        /// PauseBonzoAnimations does nothing.
        /// </summary>
        private bool willyMode;
        private PlayerEffects effects;

        private void Start()
        {
            effects = GetComponent<PlayerEffects>();
        }
        
        /// <summary>
        /// Only y is replaced, and the current x and z are kept. UpdateHorizontalPosition does the
        /// same for x.
        /// </summary>
        public void UpdateVerticalPosition(float updatedPosition)
        {
            var position = transform.position;
            position.y = updatedPosition;
            transform.position = position;
        }

        public void UpdateHorizontalPosition(float sidewaysPosition)
        {
            var position = transform.position;
            position.x = sidewaysPosition;
            transform.position = position;
        }

        public void Animate(MovementState state)
        {
            // Jumping and SuperJumping share the jump animation, and SuperJumping adds its own
            // effect. Idle and Falling are accepted but change nothing. Any value outside these
            // cases throws.
            switch (state)
            {
                case MovementState.Jumping:
                    AnimateJump();
                    break;
                case MovementState.SuperJumping:
                    AnimateJump();
                    effects.PlaySuperJump();
                    break;
                case MovementState.Rolling:
                    AnimateRoll();
                    break;
                case MovementState.Losing:
                    AnimateDie();
                    break;
                case MovementState.MoveRight:
                    AnimateMoveRight();
                    break;
                case MovementState.MoveLeft:
                    AnimateMoveLeft();
                    break;
                case MovementState.Landed:
                    AnimateHitFloor();
                    break;
                case MovementState.Idle:
                    break;
                case MovementState.Running:
                    // Entering Running fires Revive and clears the stun effect that AnimateDie
                    // started.
                    ReviveWilly();
                    break;
                case MovementState.Falling:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(state), state, null);
            }
        }

        public void ActivatePowerupVisual(PowerUpType powerup)
        {
            // DoubleCoins and DoubleGoalScore have no visual here. Values not listed pass through
            // the switch with no effect and no error.
            switch (powerup)
            {
                case PowerUpType.Boots:
                    TurnOnBoots();
                    break;
                case PowerUpType.DoubleCoins:
                    break;
                case PowerUpType.CoinMagnet:
                    effects.PlayMagnetEffect();
                    TurnOnMagnet();
                    break;
                case PowerUpType.DoubleGoalScore:
                    break;
            }
        }

        public void DeactivatePowerupVisual(PowerUpType powerup)
        {
            switch (powerup)
            {
                case PowerUpType.Boots:
                    TurnOffBoots();
                    break;
                case PowerUpType.DoubleCoins:
                    break;
                case PowerUpType.CoinMagnet:
                    effects.StopMagnetEffect();
                    TurnOffMagnet();
                    break;
                case PowerUpType.DoubleGoalScore:
                    break;
            }
        }

        public void DeactivateAllPowerUpVisual()
        {
            // Turns off both props and the magnet effect whichever power-ups are currently active.
            effects.StopMagnetEffect();
            TurnOffBoots();
            TurnOffMagnet();
        }

        public void PauseWillyAnimation(bool pause)
        {
            // Animator speed 0 freezes playback and 1 restores it. This is separate from the
            // RunSpeed parameter, so the stored runSpeed is unaffected.
            WillyAnimator.speed = pause? 0 : 1;
        }

        public void PauseBonzoAnimations(bool pause)
        {
            // Calls before the first Willy switch still act, because willyMode starts false.
            if (willyMode)
            {
                return;
            }
            BonzoAnimator.speed = pause? 0 : 1;

            if (pause)
            {
                effects.BonzoModeVfx.Pause();
            }
            else
            {
                effects.BonzoModeVfx.Play();
            }
        }

        public void OnSpeedIncreased(SpeedIncreasedMessage increment)
        {
            // Adds to the kept runSpeed, so increases build on each other, also while the Willy
            // animator is inactive; the animator gets runSpeed back after a mode switch.
            runSpeed += increment.AnimationSpeedIncrease;
            WillyAnimator.SetFloat(RunSpeedParameter, runSpeed);
        }
        
        public void BonzoDieAnimation()
        {
            // Fires the Bonzo death trigger. Unlike AnimateDie, it plays no effect or sound.
            BonzoAnimator.SetTrigger(DieBonzo);
        }

        private void ReviveWilly()
        {
            WillyAnimator.SetTrigger(Revive);
            effects.StopStun();
        }

        private void AnimateRoll()
        {
           var randomFactor = RandomizeAnimationIndex;
            WillyAnimator.SetFloat(AnimationIndex, randomFactor);
            WillyAnimator.SetTrigger(RollAnimationTrigger);
            effects.PlayRoll();
            // Values 1 to 29 (29 of 99) give the normal roll sound, and 30 to 99 give the special
            // one.
            var rollEvent = randomFactor < 30 ? SfxEvents.RollNormal : SfxEvents.RollSpecial;
            UnitySoundSystem.Instance.PlaySfx(rollEvent);
        }

        private void AnimateJump()
        {
            var randomFactor = RandomizeAnimationIndex;
            WillyAnimator.SetFloat(AnimationIndex, randomFactor);
            WillyAnimator.SetTrigger(JumpAnimationTrigger);
            // Starting a jump stops the roll particles, so a jump during a roll cuts them off.
            effects.StopRoll();
            // The check is the reverse of the roll case: values below 30 give the special jump
            // sound, so the special sound is the rarer one here.
            var jumpEvent = randomFactor < 30 ? SfxEvents.JumpSpecial : SfxEvents.Jump;
            UnitySoundSystem.Instance.PlaySfx(jumpEvent);
        }

        private void AnimateDie()
        {
            var hasGround = Physics.Raycast(
                transform.position, 
                Vector3.down, 
                FloorDetectionDistance);
            // A hit below means the player is near the ground and gets DieLow. No hit, for example
            // in mid-air, gets DieHigh.
            WillyAnimator.SetTrigger( hasGround? LoseAnimationTrigger : LoseAnimationHighTrigger);
            effects.PlayHit();
            UnitySoundSystem.Instance.PlaySfx(SfxEvents.LoseStars);
            effects.PlayStun();
        }

        private void AnimateHitFloor()
        {
            effects.PlayHitFloor();
        }

        private void AnimateMoveRight()
        {
            WillyAnimator.SetTrigger(MoveRightTrigger);
        }

        private void AnimateMoveLeft()
        {
            WillyAnimator.SetTrigger(MoveLeftTrigger);
        }

        public void OnChangeModeTransition(GameMode mode)
        {
            // The first WillyMode call only clears firstTimeSwitch, so the starting mode plays no
            // transition. Later Willy switches and every Bonzo switch play it. Any other mode
            // throws.
            switch (mode)
            {
                case GameMode.WillyMode:
                    if (firstTimeSwitch)
                    {
                        firstTimeSwitch = false;
                    } 
                    else
                    {
                        effects.PlayTransistionMode();
                    }
                    break;
                case GameMode.BonzoMode:
                    effects.PlayTransistionMode();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
            }
        }

        public void OnChangeMode(GameMode mode)
        {
            switch (mode)
            {
                case GameMode.WillyMode:
                    // Also sets the willyMode flag that gates PauseBonzoAnimations.
                    willyMode = true;
                    WillyModel.SetActive(true);
                    BonzoModel.SetActive(false);
                    WillyAnimator.SetFloat(RunSpeedParameter, runSpeed);
                    // Clearing the Bonzo wind removes its particles at once when leaving Bonzo
                    // mode.
                    effects.StopBonzoModeWind();
                    break;
                case GameMode.BonzoMode:
                    willyMode = false;
                    // Resets rotation to the identity.
                    WillyModel.transform.rotation = Quaternion.identity;
                    WillyModel.SetActive(false);
                    BonzoModel.SetActive(true);
                    effects.PlayBonzoModeWind();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
            }
        }
        
        public void TurnOnBoots()
        {
            // Boots and magnet are shown or hidden by toggling their mesh's GameObject, and the
            // methods below do the same.
            PowerupBoots.gameObject.SetActive(true);
        }

        public void TurnOffBoots()
        {
            PowerupBoots.gameObject.SetActive(false);
        }

        public void TurnOnMagnet()
        {
            PowerupMagnet.gameObject.SetActive(true);
        }

        public void TurnOffMagnet()
        {
            PowerupMagnet.gameObject.SetActive(false);
        }
    }
}
