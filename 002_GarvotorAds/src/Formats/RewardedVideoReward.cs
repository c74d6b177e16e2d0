/*
 * Read-only reward reported by a rewarded video: a type label plus a numeric amount.
 */
namespace Garvotor.Ads.Formats {

    public class RewardedVideoReward {
        public string Type { get; private set; }
        public double Amount { get; private set; }

        public RewardedVideoReward(string type, double amount) {
            Type = type;
            Amount = amount;
        }
    }
}
