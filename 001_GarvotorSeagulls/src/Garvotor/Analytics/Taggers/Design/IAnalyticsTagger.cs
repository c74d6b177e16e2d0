/*
 * An analytics backend that takes shared user property keys and an event provider.
 */
using Garvotor.Analytics.User;

namespace Garvotor.Analytics.Taggers.Design
{
    public interface IAnalyticsTagger
    {
        string Id { get; }

        void SetUserAnalyticsPropertyKeys(IUserPropertyKeys userPropertyKeys);

        void AddEventProvider(IEventProvider eventProvider);
    }
}
