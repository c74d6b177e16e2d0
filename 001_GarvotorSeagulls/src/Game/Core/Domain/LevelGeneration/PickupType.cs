/*
 * Kinds of item a pickup can be; PickupBehaviour reports one for each pickup.
 */
namespace Garvotor.Seagulls.Game.Core.Domain.LevelGeneration
{
    public enum PickupType
    {
        Character,
        Bonzo,
        Powerup,
        Coin,
        Boots,
        DoubleCoins,
        Magnet,
        DoubleGoals
    }
}
