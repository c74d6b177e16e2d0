/*
 * Plays the game's music and sound effects from AudioSources assigned in the inspector, and
 * switches the audio mixer between muted and active snapshots. One instance is kept across scenes
 * and reached through the static Instance; other views call PlaySfx and PlayBgm on it with an
 * event value. A switch maps each event to a clip type, the first list entry of that type is
 * looked up, and its source is played; a missing entry is skipped without error. Starting either
 * music track stops the other one first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Seagulls.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace Garvotor.Seagulls.Game.Delivery.View.SoundEffects
{
    public class UnitySoundSystem : MonoBehaviour
    {
        /// <summary>
        /// Set by the first instance to run Awake and never cleared in this class; callers
        /// dereference it directly, so an instance has to exist before they run.
        /// </summary>
        [CanBeNull]
        public static UnitySoundSystem Instance;

        /// <summary>
        /// OnMute and OnUnmute switch to these snapshots, and both switches are instant.
        /// </summary>
        public AudioMixerSnapshot MuteSnapshot;
        public AudioMixerSnapshot ActiveSnapshot;

        /// <summary>
        /// Lookup table for effects; when a type appears more than once only its first entry is
        /// used, and an empty list turns PlaySfx into a no-op.
        /// </summary>
        [SerializeField]
        private List<SfxClip> sfxClips = new List<SfxClip>();

        /// <summary>
        /// Music lookup table; PlayBgm and StopBgm do nothing while it is empty.
        /// </summary>
        [SerializeField]
        private List<BgmClip> bgmClips = new List<BgmClip>();

        /// <summary>
        /// Static, so the mute choice can be read without an instance and persists across scenes;
        /// it only records the state, and the snapshots do the actual silencing.
        /// </summary>
        public static bool Mute { get; set; }

        /// <summary>
        /// The first instance claims Instance, and a later one destroys its own GameObject at the
        /// end of the frame; DontDestroyOnLoad keeps the object from being unloaded with its scene.
        /// </summary>
        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }

            DontDestroyOnLoad(gameObject);
        }

        public void PlayBgm(BgmEvents sound)
        {
            // With no music entries the call does nothing, and even an unknown value does not
            // throw.
            if (bgmClips.Any())
            {
                switch (sound)
                {
                    // Stopping the other track first leaves at most one of the two playing. For
                    // example, PlayBgm(Main) while gameplay music runs stops that music and starts
                    // the main source, and calling it again restarts the main track from the
                    // beginning.
                    case BgmEvents.Main:
                        StopBgm(BgmEvents.Gameplay);
                        PlayMain();
                        break;
                    case BgmEvents.Gameplay:
                        StopBgm(BgmEvents.Main);
                        PlayGameplay();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(sound), sound, null);
                }
            }
        }

        /// <summary>
        /// Plays the hit clip directly; because PlaySfx(SfxEvents.Hit) plays nothing, this is the
        /// only path that plays the hit clip.
        /// </summary>
        public void PlayDeathSfx()
        {
            var hitSource = GetSfxSource(SfxType.HitClip);

            if (hitSource == null)
            {
                return;
            }

            hitSource.Play();
        }

        /// <summary>
        /// Like the play path, stopping skips a type missing from the list.
        /// </summary>
        public void StopBgm(BgmEvents sound)
        {
            if (bgmClips.Any())
            {
                switch (sound)
                {
                    case BgmEvents.Main:
                        StopMain();
                        break;
                    case BgmEvents.Gameplay:
                        StopGameplayBgm();
                        break;
                    default:
                        // Reached only for values outside the two named events, and only when
                        // bgmClips has entries.
                        throw new ArgumentOutOfRangeException(nameof(sound), sound, null);
                }
            }
        }

        public void StopGameplayBgm()
        {
            GetBgmSource(BgmType.GameplayClip)?.Stop();
        }

        public void OnMute()
        {
            Mute = true;
            // A transition time of 0 switches the mixer to the snapshot at once instead of
            // blending into it.
            MuteSnapshot.TransitionTo(0f);
        }

        public void OnUnmute()
        {
            Mute = false;
            ActiveSnapshot.TransitionTo(0f);
        }

        public void PlaySfx(SfxEvents sound)
        {
            // An empty effect list skips the whole switch, so no effect plays and unknown values
            // do not throw.
            if (sfxClips.Any())
            {
                switch (sound)
                {
                    case SfxEvents.Jump:
                        PlayJump();
                        break;
                    case SfxEvents.JumpSpecial:
                        PlayJumpSpecial();
                        break;
                    case SfxEvents.RollNormal:
                        PlayNormalRoll();
                        break;
                    case SfxEvents.RollSpecial:
                        PlaySpecialRoll();
                        break;
                    // SwipeSideways and Swipe both play the same SwipeClip source.
                    case SfxEvents.SwipeSideways:
                        PlaySwipe();
                        break;
                    case SfxEvents.CoinPickup:
                        PlayCoinPickup();
                        break;
                    case SfxEvents.Swipe:
                        PlaySwipe();
                        break;
                    case SfxEvents.Grounded:
                        PlayGrounded();
                        break;
                    case SfxEvents.LoseStars:
                        PlayLoseStars();
                        break;
                    case SfxEvents.UiButtonTap:
                        PlayUiButtonTap();
                        break;
                    case SfxEvents.UiButtonPause:
                        PlayUiButtonPause();
                        break;
                    case SfxEvents.UiButtonBack:
                        PlayUiButtonBack();
                        break;
                    case SfxEvents.HighScore:
                        PlayNewHighscore();
                        break;
                    case SfxEvents.GoalCompleted:
                        PlayOnGoalCompleted();
                        break;
                    // Hit maps to no sound here; PlayDeathSfx plays the hit clip instead.
                    case SfxEvents.Hit:
                        break;
                    case SfxEvents.PowerUpBootsJump:
                        PlayPowerUpJump();
                        break;
                    case SfxEvents.PowerUpPickup:
                        PlayPowerUpPickup();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(sound), sound, null);
                }
            }
        }

        private AudioSource GetBgmSource(BgmType bgmClip)
        {
            // Returns the source of the first entry with this type, or null when no entry has it;
            // the play and stop methods rely on that null to skip.
            return bgmClips.FirstOrDefault(bgm => bgm.Type == bgmClip)?.ClipSource;
        }

        private AudioSource GetSfxSource(SfxType sfxClip)
        {
            return sfxClips.FirstOrDefault(sfx => sfx.Type == sfxClip)?.ClipSource;
        }

        #region BgmMethods

        private void PlayGameplay()
        {
            var gameplayBgmSource = GetBgmSource(BgmType.GameplayClip);

            if (gameplayBgmSource == null)
            {
                return;
            }

            gameplayBgmSource.Play();
        }

        private void PlayMain()
        {
            var mainBgmSource = GetBgmSource(BgmType.MainClip);

            if (mainBgmSource == null)
            {
                return;
            }

            mainBgmSource.Play();
        }

        #endregion

        #region SfxMethods

        /// <summary>
        /// Every effect method follows the same pattern: look up the source, return on null,
        /// otherwise Play. AudioSource.Play restarts a source that is already playing, so quick
        /// repeats such as back-to-back coin pickups cut off the previous sound instead of
        /// overlapping it.
        /// </summary>
        private void PlayJump()
        {
            var jumpSfxSource = GetSfxSource(SfxType.JumpClip);

            if (jumpSfxSource == null)
            {
                return;
            }

            jumpSfxSource.Play();
        }

        private void PlayJumpSpecial()
        {
            var jumpSpecialSource = GetSfxSource(SfxType.JumpSpecialClip);

            if (jumpSpecialSource == null)
            {
                return;
            }

            jumpSpecialSource.Play();
        }

        private void PlayNormalRoll()
        {
            var rollSfxSource = GetSfxSource(SfxType.RollNormalClip);

            if (rollSfxSource == null)
            {
                return;
            }

            rollSfxSource.Play();
        }

        private void PlaySpecialRoll()
        {
            var rollSpecialSfxSource = GetSfxSource(SfxType.RollSpecialClip);

            if (rollSpecialSfxSource == null)
            {
                return;
            }

            rollSpecialSfxSource.Play();
        }

        private void PlayCoinPickup()
        {
            var coinPickupSource = GetSfxSource(SfxType.CoinPickupClip);

            if (coinPickupSource == null)
            {
                return;
            }

            coinPickupSource.Play();
        }

        private void PlaySwipe()
        {
            var swipeSfx = GetSfxSource(SfxType.SwipeClip);

            if (swipeSfx == null)
            {
                return;
            }

            swipeSfx.Play();
        }

        private void PlayGrounded()
        {
            var groundedSource = GetSfxSource(SfxType.GroundedClip);

            if (groundedSource == null)
            {
                return;
            }

            groundedSource.Play();
        }

        private void PlayLoseStars()
        {
            var loseStarsSource = GetSfxSource(SfxType.LoseStarsClip);

            if (loseStarsSource == null)
            {
                return;
            }

            loseStarsSource.Play();
        }

        private void PlayNewHighscore()
        {
            var newHighscoreSource = GetSfxSource(SfxType.HighScoreClip);

            if (newHighscoreSource == null)
            {
                return;
            }

            newHighscoreSource.Play();
        }

        private void PlayOnGoalCompleted()
        {
            var goalCompletedSource = GetSfxSource(SfxType.GoalCompletedClip);

            if (goalCompletedSource == null)
            {
                return;
            }

            goalCompletedSource.Play();
        }

        private void PlayUiButtonTap()
        {
            var uiButtonTap = GetSfxSource(SfxType.UiButtonTapClip);

            if (uiButtonTap == null)
            {
                return;
            }

            uiButtonTap.Play();
        }

        private void PlayUiButtonPause()
        {
            var uiButtonPause = GetSfxSource(SfxType.UiButtonPauseClip);

            if (uiButtonPause == null)
            {
                return;
            }

            uiButtonPause.Play();
        }

        private void PlayUiButtonBack()
        {
            var uiButtonBack = GetSfxSource(SfxType.UiButtonBackClip);

            if (uiButtonBack == null)
            {
                return;
            }

            uiButtonBack.Play();
        }

        private void PlayPowerUpJump()
        {
            var powerUpJumpSource = GetSfxSource(SfxType.PowerUpBootsJumpClip);

            if (powerUpJumpSource == null)
            {
                return;
            }

            powerUpJumpSource.Play();
        }

        private void PlayPowerUpPickup()
        {
            var powerUpPickupSource = GetSfxSource(SfxType.PowerUpPickupClip);

            if (powerUpPickupSource == null)
            {
                return;
            }

            powerUpPickupSource.Play();
        }

        #endregion

        /// <summary>
        /// Counterpart to StopGameplayBgm, used by StopBgm(Main) and by PlayBgm before it starts
        /// gameplay music.
        /// </summary>
        private void StopMain()
        {
            GetBgmSource(BgmType.MainClip)?.Stop();
        }
    }
}
