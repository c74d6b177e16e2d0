/*
 * A tagger that records purchases from their product, price and receipt.
 */
using Garvotor.Analytics.Data;

namespace Garvotor.Analytics.Taggers.Design
{
    public interface IRevenueEvent
    {
        void RevenueTagEvent(RevenueProperties revenueProperties);
    }
}
