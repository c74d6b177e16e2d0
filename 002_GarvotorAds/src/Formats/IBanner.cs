namespace Garvotor.Ads.Formats
{
    /// <summary>
    /// A banner stays loaded after it is hidden, so it can be shown again.
    /// </summary>
    public interface IBanner : IAd
    {
        void Hide();
    }
}
