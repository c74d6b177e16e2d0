/*
 * An analytics tagger that only writes events, revenue and user updates to the Unity console, each
 * with a shared prefix. Registering with an event provider subscribes it to all three kinds, and
 * user property keys are ignored.
 */
using System.Linq;
using Garvotor.Analytics;
using Garvotor.Analytics.Data;
using Garvotor.Analytics.Taggers.Design;
using Garvotor.Analytics.User;
using UnityEngine;

namespace Garvotor.Seagulls.Metagame.Core.Infrastructure.Metrics
{
    public class LogTagger : IAnalyticsTagger, ITagEvent, IRevenueEvent, IUserUpdateEvent
    {
        private const string MetricsPrefix = "Metrics: ";

        public string Id => "LogTagger";

        public void TagEvent(string eventKey, Properties properties)
        {
            Debug.Log($"{MetricsPrefix} {eventKey}: {LogEventProperties(properties)} ");
        }

        public void SetUserAnalyticsPropertyKeys(IUserPropertyKeys userPropertyKeys)
        {
        }

        /// <summary>
        /// Registers this instance for both revenue and ordinary events, and hooks UpdateUserInfo
        /// to changes in user info.
        /// </summary>
        public void AddEventProvider(IEventProvider eventProvider)
        {
            eventProvider.RegisterRevenueTagger(this);
            eventProvider.RegisterTagger(this);
            eventProvider.OnUserInfoUpdate(UpdateUserInfo);
        }

        public void UpdateUserInfo(UserInfo userInfo)
        {
            Debug.Log($"{MetricsPrefix} User Id: {userInfo.Id}, {LogEventProperties(userInfo.Properties)}");
        }

        public void RevenueTagEvent(RevenueProperties revenueProperties)
        {
            // Prints the full receipt and its signature alongside price, product and quantity.
            Debug.Log($"{MetricsPrefix}: price={revenueProperties.Price}, product id={revenueProperties.ProductId}, " +
                      $"quantity={revenueProperties.Quantity}, receipt={revenueProperties.Receipt}, " +
                      $"receipt signature={revenueProperties.ReceiptSignature}");
        }

        /// <summary>
        /// Formats each pair as "key = value" and joins them with commas, for example "score = 10,
        /// level = 2"; no pairs give an empty string.
        /// </summary>
        private static string LogEventProperties(Properties properties)
        {
            return string.Join(", ",
                properties.Data.Select(keyValue => $"{keyValue.Key} = {keyValue.Value}"));
        }
    }
}
