/*
 * Starts every ads provider with its app id, one after another. Pairs that repeat an already seen
 * provider object are dropped, so the first pair for each provider wins. The remaining Initialize
 * observables are joined with Concat, so their emissions arrive provider by provider in list
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using Garvotor.Ads.Providers;


namespace Garvotor.Ads.Actions {

    public class InitializeAdProviders {
        private IEnumerable<ProviderAppIdPair> providerAppIdPairs;


        public InitializeAdProviders(IEnumerable<ProviderAppIdPair> providerAppIdPairs) {
            this.providerAppIdPairs = RemoveDuplicatedProviders(providerAppIdPairs);
        }

        public IObservable<IAdsProvider> Execute() {
            // First throws when no pairs were given.
            var first = providerAppIdPairs.First();
            var rest = providerAppIdPairs.Skip(1);

            return rest.
                Aggregate(first.Provider.Initialize(first.AppId),
                    (acc, next) => acc.Concat(next.Provider.Initialize(next.AppId)));
        }

        private IEnumerable<ProviderAppIdPair> RemoveDuplicatedProviders(IEnumerable<ProviderAppIdPair> providerAppIdPairs) {
            // Providers are compared by reference, so the pairs (A,x), (B,y), (A,z) reduce to
            // (A,x), (B,y).
            return providerAppIdPairs.
                Aggregate(new List<ProviderAppIdPair>(), (acc, next) =>
                    acc.Any(x => x.Provider == next.Provider) ? acc : acc.Concat(new List<ProviderAppIdPair> { next }).ToList());
        }
    }
}
