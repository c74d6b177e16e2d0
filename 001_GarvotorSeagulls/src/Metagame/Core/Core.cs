/*
 * Holds the game-started subject and hands out a single StartGameAction, built on first use, that
 * pushes into it; subscribers to GameStarted see the Do calls made after they subscribe.
 */
using System;
using Garvotor.Seagulls.Metagame.Core.Actions;
using UniRx;

namespace Garvotor.Seagulls.Metagame.Core
{
    public class Core
    {
        private StartGameAction startGameAction;

        private readonly ISubject<bool> gameStarted = new Subject<bool>();

        public IObservable<bool> GameStarted => gameStarted;
        public StartGameAction StartGameAction => Single(ref startGameAction, CreateStartGameAction);

        private StartGameAction CreateStartGameAction() => new StartGameAction(gameStarted);

        /// <summary>
        /// Builds the instance on first access and returns the cached one after that.
        /// </summary>
        private static T Single<T>(ref T reference, Func<T> constructor) where T : class => reference ?? (reference = constructor());
    }
}
