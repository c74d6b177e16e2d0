/*
 * Turns coin deltas into a running total that emits 0 before any update, so deltas 3 then 2 give
 * 0, 3, 5.
 */
using System;
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Domain
{
    public static class Coins
    {
        public static IObservable<int> AccumulateCoins(IObservable<int> coinsUpdate)
        {
            return coinsUpdate.Scan(0, (total, delta) => total + delta).StartWith(0);
        }
    }
}
