/*
 * Background music events, Main and Gameplay; BgmType has one clip entry for each.
 */
namespace Garvotor.Seagulls.Game.Delivery.View.SoundEffects
{
    public enum BgmEvents
    {
        Main,
        Gameplay,

    }
}
