/*
 * Positions a banner may take; BOTTOM is zero, the default value.
 */
namespace Garvotor.Ads.Providers
{
    public enum BannerPosition
    {
        BOTTOM = 0,
        BOTTOM_LEFT,
        BOTTOM_RIGHT,
        CENTER,
        TOP,
        TOP_LEFT,
        TOP_RIGHT
    }
}
