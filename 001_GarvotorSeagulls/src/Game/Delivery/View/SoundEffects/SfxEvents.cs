/*
 * Sound-effect triggers for moves, hits, pickups, UI buttons, high score and goals. Each entry
 * except SwipeSideways has a clip in SfxType with the same name plus a Clip suffix.
 */
namespace Garvotor.Seagulls.Game.Delivery.View.SoundEffects
{
    public enum SfxEvents
    {
        Jump,
        RollNormal,
        RollSpecial,
        SwipeSideways,
        Hit,
        CoinPickup,
        Swipe,
        Grounded,
        LoseStars,
        UiButtonTap,
        UiButtonPause,
        UiButtonBack,
        HighScore,
        GoalCompleted,
        JumpSpecial,
        PowerUpBootsJump,
        PowerUpPickup
    }
}
