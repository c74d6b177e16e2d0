/*
 * Helpers that tie streams to game mode changes.
 */
using System;
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Domain
{
    public static class GameModeSwitcherExtensions
    {        
        public static IObservable<T> WhileInGameMode<T>(this IObservable<GameMode> gameModes, GameMode targetMode, IObservable<T> take)
        {
            // Any later mode value, even a repeat of targetMode, ends the inner stream, and a
            // repeat then starts a fresh one.
            return gameModes.Where(mode => mode == targetMode).SelectMany(_ => take.TakeUntil(gameModes));
        }

        public static void GoBackTo<T>(this IObservable<T> source, GameMode gameMode, IObserver<GameMode> gameModes)
        {
            // The subscription is not returned, so it lasts as long as source does.
            source.Subscribe(_ => gameModes.OnNext(gameMode));
        }

        public static IObservable<T> UntilModeFinishes<T>(this IObservable<T> source, GameMode targetMode, IObservable<GameMode> gameModes)
        {
            // Unlike WhileInGameMode, repeats of targetMode do not end the stream; only a
            // different mode does.
            return source.TakeUntil(gameModes.First(mode => mode != targetMode));
        }
    }
}
