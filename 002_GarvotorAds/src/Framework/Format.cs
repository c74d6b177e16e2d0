namespace Garvotor.Ads.Framework {
    /// <summary>
    /// AdsService indexes its handlers by these values, in this order.
    /// </summary>
    public enum Format {
        Banner = 0,
        Interstitial = 1,
        RewardedVideo = 2
    }
}
