/*
 * Interstitial ad format; declares no members beyond those of IAd.
 */
namespace Garvotor.Ads.Formats
{
    public interface IInterstitial : IAd
    {
    }
}
