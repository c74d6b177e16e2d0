namespace Garvotor.Ads.IronSource
{
    public static class IronSourceAdsUtils
    {
        /// <summary>
        /// Turns an error reported by the SDK into an exception thrown at the caller.
        /// </summary>
        public static void ThrowIronSourceException(IronSourceError error)
        {
            throw new AdRequestFailedException(error.ToString());
        }
    }
}
