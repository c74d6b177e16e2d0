// Stand-in for the Fabric Unity SDKs (Fabric.Answers.Answers, Fabric.Crashlytics.Crashlytics): keep what they are sent
// in public static fields and lists.
using System.Collections.Generic;

namespace Fabric.Answers
{
    public static class Answers
    {
        public class Purchase
        {
            public decimal? Price;
            public string Currency;
            public bool? Success;
            public string ItemName;
            public string ItemType;
            public string ItemId;
            public Dictionary<string, object> CustomAttributes;
        }

        /// <summary>
        /// These calls only add to these lists, while the real Answers SDK sends each event to the
        /// Fabric service.
        /// </summary>
        public static readonly List<KeyValuePair<string, Dictionary<string, object>>> CustomEvents = new List<KeyValuePair<string, Dictionary<string, object>>>();
        public static readonly List<Purchase> Purchases = new List<Purchase>();

        public static void LogCustom(string eventName, Dictionary<string, object> customAttributes = null) =>
            CustomEvents.Add(new KeyValuePair<string, Dictionary<string, object>>(eventName, customAttributes));

        public static void LogPurchase(decimal? price = null, string currency = null, bool? success = null, string itemName = null,
            string itemType = null, string itemId = null, Dictionary<string, object> customAttributes = null) =>
            Purchases.Add(new Purchase
            {
                Price = price, Currency = currency, Success = success, ItemName = itemName, ItemType = itemType, ItemId = itemId,
                CustomAttributes = customAttributes
            });
    }
}

namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        public static string UserIdentifier;
        public static string UserName;
        public static string UserEmail;

        /// <summary>
        /// These values are only stored here, while the real Crashlytics attaches them to the crash
        /// reports it uploads.
        /// </summary>
        public static void SetUserIdentifier(string identifier) => UserIdentifier = identifier;
        public static void SetUserName(string name) => UserName = name;
        public static void SetUserEmail(string email) => UserEmail = email;
    }
}
