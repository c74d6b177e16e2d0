namespace GoogleMobileAds.Common
{
    // Represents a mobile ads client.
    #region interface

    public interface IMobileAdsClient
    {
        // Initialize the Google Mobile Ad SDK.
        void Initialize(string appId);

        // Set the global app volume. Allowed range is [0,1].
        void SetApplicationVolume(float volume);

        // Mute or unmute all audio from this app.
        void SetApplicationMuted(bool muted);
    }
    #endregion
}
