/*
 * Power-up kinds, plus NoPowerUp for when none applies.
 */
namespace Garvotor.Seagulls.Game.Core.Domain.Powerups
{
    public enum PowerUpType
    {
        Boots,
        DoubleCoins,
        CoinMagnet,
        DoubleGoalScore,
        NoPowerUp
    }
}
