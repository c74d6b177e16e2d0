/*
 * Turns a mode stream into Activate/Deactivate events for one target mode and passes only changes:
 * Willy, Bonzo, Bonzo, Willy with target Bonzo gives Deactivate, Activate, Deactivate.
 */
using System;
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Domain
{
    public static class GameModeExtensions
    {
        public static IObservable<GameModeEvents> IsModeActive(this IObservable<GameMode> gameModes, GameMode targetMode)
        {
            return gameModes
                .Select(mode => mode == targetMode ? GameModeEvents.Activate : GameModeEvents.Deactivate)
                .DistinctUntilChanged();
        }
    }
}
