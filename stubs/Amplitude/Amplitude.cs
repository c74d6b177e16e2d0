// Stand-in for the Amplitude Unity SDK (global class Amplitude): keeps what it is sent in public fields and lists.
using System.Collections.Generic;

public class Amplitude
{
    public class Revenue
    {
        public string ProductId;
        public int Quantity;
        public double Price;
        public string Receipt;
        public string ReceiptSignature;
    }

    public static Amplitude Instance { get; } = new Amplitude();

    public bool logging;
    public string ApiKey;
    public bool TracksSessionEvents;
    public int SessionsStarted;
    public string UserId;
    public Dictionary<string, object> UserProperties;
    public readonly List<KeyValuePair<string, Dictionary<string, object>>> Events = new List<KeyValuePair<string, Dictionary<string, object>>>();
    public readonly List<Revenue> Revenues = new List<Revenue>();

    /// <summary>
    /// Init and the log calls only record their arguments in these fields, while the real SDK sends
    /// events and revenue to Amplitude's servers.
    /// </summary>
    public void init(string apiKey) => ApiKey = apiKey;
    public void trackSessionEvents(bool enabled) => TracksSessionEvents = enabled;
    public void startSession() => SessionsStarted++;
    public void logEvent(string eventType, Dictionary<string, object> eventProperties) =>
        Events.Add(new KeyValuePair<string, Dictionary<string, object>>(eventType, eventProperties));
    public void setUserId(string userId) => UserId = userId;
    public void setUserProperties(Dictionary<string, object> properties) => UserProperties = properties;
    public void logRevenue(string productId, int quantity, double price, string receipt, string receiptSignature) =>
        Revenues.Add(new Revenue { ProductId = productId, Quantity = quantity, Price = price, Receipt = receipt, ReceiptSignature = receiptSignature });
}
