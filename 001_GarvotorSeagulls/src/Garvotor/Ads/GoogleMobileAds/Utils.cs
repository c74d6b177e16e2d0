/*
 * Translates the BannerSize and BannerPosition values on a Placement into Google Mobile Ads AdSize
 * and AdPosition objects through two fixed lookup tables.
 */
using Garvotor.Ads.Formats;
using Garvotor.Ads.Framework;
using Garvotor.Ads.Providers;
using GoogleMobileAds.Api;
using System.Collections.Generic;

namespace Garvotor.Ads.GoogleMobileAds
{
    public static class Utils
    {
        /// <summary>
        /// Covers five sizes; a size missing here makes MapPlacementBannerSize throw
        /// KeyNotFoundException from the dictionary indexer.
        /// </summary>
        private static readonly Dictionary<Providers.BannerSize, global::GoogleMobileAds.Api.AdSize> bannerSizeMap = new Dictionary<BannerSize, global::GoogleMobileAds.Api.AdSize>()
        {
            { BannerSize.BANNER, global::GoogleMobileAds.Api.AdSize.Banner },
            { BannerSize.IAB_BANNER, global::GoogleMobileAds.Api.AdSize.IABBanner },
            { BannerSize.LEADERBOARD, global::GoogleMobileAds.Api.AdSize.Leaderboard },
            { BannerSize.MEDIUM_RECTANGLE, global::GoogleMobileAds.Api.AdSize.MediumRectangle },
            { BannerSize.SMART_BANNER, global::GoogleMobileAds.Api.AdSize.SmartBanner }
        };

        /// <summary>
        /// Seven positions, one for each AdPosition constant listed; for example,
        /// BannerPosition.TOP_LEFT maps to AdPosition.TopLeft. Unknown values throw
        /// KeyNotFoundException, as with the size map.
        /// </summary>
        private static readonly Dictionary<Providers.BannerPosition, global::GoogleMobileAds.Api.AdPosition> bannerPositionMap = new Dictionary<BannerPosition, global::GoogleMobileAds.Api.AdPosition>()
        {
            { BannerPosition.BOTTOM, global::GoogleMobileAds.Api.AdPosition.Bottom },
            { BannerPosition.BOTTOM_LEFT, global::GoogleMobileAds.Api.AdPosition.BottomLeft },
            { BannerPosition.BOTTOM_RIGHT, global::GoogleMobileAds.Api.AdPosition.BottomRight },
            { BannerPosition.CENTER, global::GoogleMobileAds.Api.AdPosition.Center },
            { BannerPosition.TOP, global::GoogleMobileAds.Api.AdPosition.Top },
            { BannerPosition.TOP_LEFT, global::GoogleMobileAds.Api.AdPosition.TopLeft },
            { BannerPosition.TOP_RIGHT, global::GoogleMobileAds.Api.AdPosition.TopRight },
        };

        /// <summary>
        /// Reads only placement.BannerSize; a null placement throws NullReferenceException before
        /// the lookup.
        /// </summary>
        public static AdSize MapPlacementBannerSize(Placement placement)
        {
            return bannerSizeMap[placement.BannerSize];
        }

        /// <summary>
        /// The same lookup for placement.BannerPosition, with the same failure cases.
        /// </summary>
        public static AdPosition MapPlacementBannerPosition(Placement placement)
        {
            return bannerPositionMap[placement.BannerPosition];
        }

    }
}
