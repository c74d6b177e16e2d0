/*
 * Ad provider contract: an identifier, supported mediator names, an initialized flag, and
 * observable initialization by app id that yields the provider.
 */
using System.Collections.Generic;

namespace Garvotor.Ads.Providers
{
    public interface IAdsProvider
    {
        bool Initialized { get; }

        string ID { get; }

        IEnumerable<string> SupportedMediators { get; }

        System.IObservable<IAdsProvider> Initialize(string appId);
    }
}
