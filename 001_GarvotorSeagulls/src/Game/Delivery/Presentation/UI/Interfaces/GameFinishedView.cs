/*
 * End-of-run screen that emits Unit events for going home, restarting, and accepting or rejecting
 * a second chance. It is told to show distance, currency, score and high score, mark a new high
 * score, and show or hide the game-over and second-chance panels.
 */
using System;
using UniRx;

namespace Garvotor.Seagulls.Game.Delivery.Presentation.UI.Interfaces
{
    public interface GameFinishedView
    {
        IObservable<Unit> GoHome { get; }
        IObservable<Unit> Restart { get; }
        IObservable<Unit> RejectSecondChance { get; }
        IObservable<Unit> AcceptSecondChance { get; }

        void ShowDistance(float distance);
        void ShowCurrency(int currency);
        void ShowScore(float score);
        void ShowHighScore(float highscore);
        void ShowGameOver();
        void HideGameOver();
        void SetNewHighScore();
        void ShowSecondChance();
        void HideSecondChance();
    }
}
