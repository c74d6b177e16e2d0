/*
 * Serializable clip ids that SfxClip pairs with AudioSources. Unity stores enum fields as
 * integers, so inserting or reordering entries remaps saved assets.
 */
using UnityEngine;
using System;

namespace Garvotor.Seagulls.Game.Delivery.View.SoundEffects
{
    [Serializable]
    public enum SfxType
    {
        JumpClip,
        RollNormalClip,
        RollSpecialClip,
        HitClip,
        CoinPickupClip,
        SwipeClip,
        GroundedClip,
        LoseStarsClip,
        UiButtonTapClip,
        UiButtonPauseClip,
        UiButtonBackClip,
        HighScoreClip,
        GoalCompletedClip,
        JumpSpecialClip,
        PowerUpBootsJumpClip,
        PowerUpPickupClip
    }
}
