/*
 * Forwards analytics to Amplitude. The constructor configures Amplitude.Instance and starts a
 * session on it. AddEventProvider registers the tagger for custom events, revenue and user
 * updates. Events, revenue and user data are passed through unchanged and unfiltered.
 */
namespace Garvotor.Analytics.Taggers
{
    using System.Collections.Generic;
    using Garvotor.Analytics.Data;
    using Garvotor.Analytics.Taggers.Design;
    using Garvotor.Analytics.User;

    public class AmplitudeTagger : IAnalyticsTagger, ITagEvent, IRevenueEvent, IUserUpdateEvent
    {
        private readonly Amplitude amplitude;

        public AmplitudeTagger(string apiKey)
        {
            this.amplitude = Amplitude.Instance;
            // Session tracking and logging are set before init is called with the key, and the
            // session is started only after init.
            this.amplitude.trackSessionEvents(true);
            this.amplitude.logging = true;
            this.amplitude.init(apiKey);
            this.amplitude.startSession();
        }

        public string Id
        {
            get { return "amplitude"; }
        }

        /// <summary>
        /// Left empty because UpdateUserInfo forwards the whole property map instead of picking out
        /// single keys.
        /// </summary>
        public void SetUserAnalyticsPropertyKeys(IUserPropertyKeys userAnalyticsPropertyKeys)
        {
        }

        public void AddEventProvider(IEventProvider eventProvider)
        {
            eventProvider.RegisterRevenueTagger(this);
            eventProvider.RegisterTagger(this);
            eventProvider.OnUserInfoUpdate(UpdateUserInfo);
        }

        public void TagEvent(string eventKey, Properties properties)
        {
            amplitude.logEvent(eventKey, (Dictionary<string, object>)properties.Data);
        }

        public void UpdateUserInfo(UserInfo userInfo)
        {
            // The id is passed as is, with no empty check, and the whole property map follows it;
            // the cast needs Data to be a Dictionary<string, object> at runtime.
            this.amplitude.setUserId(userInfo.Id);
#pragma warning disable RECS0091 // Implicitly converting an object to a different type
            this.amplitude.setUserProperties((Dictionary<string, object>)userInfo.Properties.Data);
#pragma warning restore RECS0091 // Implicitly converting an object to a different type
        }

        public void RevenueTagEvent(RevenueProperties revenueProperties)
        {
            this.amplitude.logRevenue(
                revenueProperties.ProductId, 
                revenueProperties.Quantity, 
                revenueProperties.Price,
                revenueProperties.Receipt,
                revenueProperties.ReceiptSignature
            );
        }
    }
}
