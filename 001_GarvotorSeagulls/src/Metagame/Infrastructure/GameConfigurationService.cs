/*
 * Fetches a named GameConfiguration, delivered through an observable.
 */
using System;
using Garvotor.Seagulls.Game.Core.Domain.Services;

namespace Garvotor.Seagulls.Metagame.Infrastructure
{
    public interface GameConfigurationService
    {
        IObservable<GameConfiguration> Pull(string name);
    }
}
