/*
 * One ad placement from config. AdsService casts Format to an int to index its banner,
 * interstitial and rewarded video handlers, so 0, 1 and 2 pick them in that order. MediatorId
 * chooses the provider that serves the placement.
 */
using Garvotor.Ads.Providers;
using Newtonsoft.Json;

namespace Garvotor.Ads.Framework {
    public class Placement {

        public string Id { get; private set; }
        public Format Format { get; private set; }
        public string AdUnitId { get; private set; }
        public string MediatorId { get; private set; }
        public BannerPosition BannerPosition { get; private set; }
        public BannerSize BannerSize { get; private set; }

        /// <summary>
        /// When these arguments are omitted, a banner defaults to the bottom position and the
        /// BANNER size.
        /// </summary>
        public Placement(string id, Format format, string adUnitId, string mediatorId, BannerPosition bannerPosition = BannerPosition.BOTTOM,
                         BannerSize bannerSize = BannerSize.BANNER) {
            Id = id;
            Format = format;
            AdUnitId = adUnitId;
            MediatorId = mediatorId;
            BannerPosition = bannerPosition;
            BannerSize = bannerSize;
        }
    }
}
