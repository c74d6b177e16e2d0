/*
 * Read-only pairing of an ads provider with the app id it is initialized with.
 */
using Garvotor.Ads.Providers;

namespace Garvotor.Ads.Actions {

    public class ProviderAppIdPair {

        public IAdsProvider Provider { get; private set; }
        public string AppId { get; private set; }

        public ProviderAppIdPair(IAdsProvider provider, string appId) {
            Provider = provider;
            AppId = appId;
        }
    }
}
