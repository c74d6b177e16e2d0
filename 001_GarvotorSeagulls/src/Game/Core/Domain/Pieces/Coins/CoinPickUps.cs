/*
 * Coin-pickup repository by int id that can also remove with an effect or all at once, attract
 * nearby coins and toggle double coins.
 */
using Garvotor.Seagulls.Game.Core.Domain.Services;

namespace Garvotor.Seagulls.Game.Core.Domain.Pieces.Coins
{
    public interface CoinPickUps : Repository<CoinPickUp>
    {
        void AddInPlace(CoinPickUp entity);
        void RemoveWithEffect(int id);
        void RemoveAll();
        void AttractNearbyCoins();
        void SetDoubleCoins();
        void SetSingleCoins();
    }
}
