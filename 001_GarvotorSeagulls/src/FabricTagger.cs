/*
 * Forwards analytics events, purchases and user details to Fabric. AddEventProvider registers this
 * object for custom events and revenue, and hooks UpdateUserInfo to user updates. Custom events
 * and purchases go to Answers; the user id, name and email go to Crashlytics.
 * SetUserAnalyticsPropertyKeys must be called before any user update arrives, because
 * UpdateUserInfo looks up the name and email entries through those keys.
 */
using System;
using System.Collections.Generic;
using Garvotor.Analytics;
using Garvotor.Analytics.Data;
using Garvotor.Analytics.Extension;
using Garvotor.Analytics.Taggers.Design;
using Garvotor.Analytics.User;
using Fabric.Answers;
using Fabric.Crashlytics;
using UnityEngine;

public class FabricTagger : IAnalyticsTagger, ITagEvent, IUserUpdateEvent, IRevenueEvent
{
    private IUserPropertyKeys userPropertyKeys;

    public string Id => "fabric";

    public void SetUserAnalyticsPropertyKeys(IUserPropertyKeys userPropertyKeys)
    {
        this.userPropertyKeys = userPropertyKeys;
    }

    public void AddEventProvider(IEventProvider eventProvider)
    {
        eventProvider.RegisterRevenueTagger(this);
        eventProvider.RegisterTagger(this);
        eventProvider.OnUserInfoUpdate(UpdateUserInfo);
    }

    public void TagEvent(string eventKey, Properties properties)
    {
        // The cast needs properties.Data to be a Dictionary<string, object> at runtime; any other
        // type throws InvalidCastException.
        Answers.LogCustom(eventKey, (Dictionary<string, object>)properties.Data);
    }

    public void UpdateUserInfo(UserInfo userInfo)
    {
        // A null or empty id is skipped rather than sent.
        if (!string.IsNullOrEmpty(userInfo.Id))
        {
            Crashlytics.SetUserIdentifier(userInfo.Id);
        }
        if (userInfo.ContainsProperty(userPropertyKeys.USERNAME))
        {
            // A null value would throw.
            Crashlytics.SetUserName(userInfo.Properties[userPropertyKeys.USERNAME].ToString());
        }
        if (userInfo.ContainsProperty(userPropertyKeys.EMAIL))
        {
            Crashlytics.SetUserEmail(userInfo.Properties[userPropertyKeys.EMAIL].ToString());
        }
    }

    public void RevenueTagEvent(RevenueProperties revenueProperties)
    {
        // Only the price, the product id and a custom attribute map are filled in; the four
        // arguments between them are passed as null. Quantity and both receipt values travel as
        // custom attributes under fixed keys.
        Answers.LogPurchase(
           Convert.ToDecimal(revenueProperties.Price),
           null,
           null,
           null,
           null,
           revenueProperties.ProductId, new Dictionary<string, object> {
                { "quantity", revenueProperties.Quantity },
                { "receipt", revenueProperties.Receipt },
                { "receiptSignature", revenueProperties.ReceiptSignature },
            }
        );
    }
}
