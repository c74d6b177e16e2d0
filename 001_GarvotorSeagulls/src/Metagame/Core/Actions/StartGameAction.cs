/*
 * Forwards a start request to the observer given at construction, emitting whether the game is
 * local.
 */
using System;
using Garvotor.Seagulls.Generic;

namespace Garvotor.Seagulls.Metagame.Core.Actions
{
    public class StartGameAction
    {
        private readonly IObserver<bool> gameStarted;

        public StartGameAction(IObserver<bool> gameStarted)
        {
            this.gameStarted = gameStarted;
        }

        public void Do(bool isLocal)
        {
            gameStarted.OnNext(isLocal);
        }
    }
}
