/*
 * Gives, for each player id, a stream of PickedUpItemMessage values for the items that player
 * picks up.
 */
using System;
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;
using Garvotor.Seagulls.Game.Core.Infrastructure;

namespace Garvotor.Seagulls.Game.Core.Domain.Services
{
    public interface Collisions
    {
        IObservable<PickedUpItemMessage> PickedUpItem(int playerId);
    }
}
