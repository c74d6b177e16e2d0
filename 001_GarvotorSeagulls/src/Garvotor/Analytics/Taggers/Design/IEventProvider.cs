using System;
using Garvotor.Analytics.User;

namespace Garvotor.Analytics.Taggers.Design
{
    /// <summary>
    /// Where taggers register for events and user info updates.
    /// </summary>
    public interface IEventProvider
    {
        void RegisterTagger(ITagEvent tagger);

        void RegisterRevenueTagger(IRevenueEvent revenueTagger);

        void OnUserInfoUpdate(Action<UserInfo> onUserInfoUpdate);
    }
}
