/*
 * Fans analytics out to several backends. With gives every tagger the same property keys and this
 * object as its event provider; each tagger then decides what to register. TagEvent forwards to
 * registered ITagEvent taggers in registration order. SetUserId sends a fresh UserInfo, with no
 * properties, to each OnUserInfoUpdate listener.
 */
using System;
using System.Collections.Generic;
using Garvotor.Analytics.Data;
using Garvotor.Analytics.Taggers.Design;
using Garvotor.Analytics.User;

namespace Garvotor.Analytics
{
    /// <summary>
    /// Sends each event to every tagger it was made with. Taggers register themselves through
    /// AddEventProvider.
    /// </summary>
    public class EventTagger : IEventProvider
    {
        /// <summary>
        /// One key set, shared by every tagger passed to With.
        /// </summary>
        private readonly IUserPropertyKeys userPropertyKeys = new UserPropertyKeys();
        /// <summary>
        /// Filled only through RegisterTagger, so a tagger that never calls it receives no events.
        /// </summary>
        private readonly List<ITagEvent> taggers = new List<ITagEvent>();
        private readonly List<Action<UserInfo>> userInfoListeners = new List<Action<UserInfo>>();

        public static EventTagger With(params IAnalyticsTagger[] analyticsTaggers)
        {
            var eventTagger = new EventTagger();
            foreach (var analyticsTagger in analyticsTaggers)
            {
                // Keys are set before AddEventProvider so they are already in place if the tagger
                // uses them during that call.
                analyticsTagger.SetUserAnalyticsPropertyKeys(eventTagger.userPropertyKeys);
                analyticsTagger.AddEventProvider(eventTagger);
            }
            return eventTagger;
        }

        public void SetUserId(string userId)
        {
            // Every listener gets the same UserInfo object, holding an empty property dictionary.
            var userInfo = new UserInfo(userId, new Properties(new Dictionary<string, object>()));
            foreach (var listener in userInfoListeners)
            {
                listener(userInfo);
            }
        }

        public void TagEvent(string eventKey)
        {
            // Each call makes its own empty dictionary, so taggers never share properties across
            // events.
            TagEvent(eventKey, new Properties(new Dictionary<string, object>()));
        }

        public void TagEvent(string eventKey, Properties properties)
        {
            foreach (var tagger in taggers)
            {
                tagger.TagEvent(eventKey, properties);
            }
        }

        public void RegisterTagger(ITagEvent tagger)
        {
            taggers.Add(tagger);
        }

        /// <summary>
        /// No revenue event is sent through this tagger, so revenue taggers are not kept.
        /// </summary>
        public void RegisterRevenueTagger(IRevenueEvent revenueTagger)
        {
        }

        public void OnUserInfoUpdate(Action<UserInfo> onUserInfoUpdate)
        {
            userInfoListeners.Add(onUserInfoUpdate);
        }
    }
}
