/*
 * Banner size choices; BANNER is zero, so it is the default.
 */
namespace Garvotor.Ads.Providers
{
    public enum BannerSize
    {
        BANNER = 0,
        IAB_BANNER,
        LEADERBOARD,
        MEDIUM_RECTANGLE,
        SMART_BANNER
    }
}
