/*
 * Wires game-domain event streams to the in-game HUD: score, coin count, highscore and goal
 * bonuses, Bonzo-mode timers, the pause countdown, power-up timers and power-up visual effects.
 * Every link goes through the shared Subscriber, which pairs one handler on the GameFlowBehavior
 * with one observable, and the class keeps no state of its own.
 */
using System;
using Garvotor.Seagulls.Game.Core;
using Garvotor.Seagulls.Game.Core.Actions;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.Goals;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using Garvotor.Seagulls.Game.Delivery.View;
using UniRx;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Delivery.Presentation.UI
{
    public static class InGameUIPresenter
    {
        public static void DoSubscriptions(
            Subscriber subscriber,
            DomainEvents domainEvents, 
            GameFlowBehavior gameUI)
        {
            subscriber.Subscribe<int>(gameUI.UpdateScore, domainEvents.OnScoreUpdated);
            subscriber.Subscribe<int>(gameUI.UpdateCurrency, domainEvents.OnCoinsUpdated);            
            subscriber.Subscribe<Unit>(gameUI.HighscoreBeaten, domainEvents.OnHighscoreBeaten);
            subscriber.Subscribe<Unit>(gameUI.OnBonusScore, domainEvents.OnGoalCompleted);
            subscriber.Subscribe(gameUI.StartBonzoTimer, domainEvents.OnBonzoModeBegin);
            subscriber.Subscribe(gameUI.EndBonzoTimer, domainEvents.OnBonzoModeEnded);
            subscriber.Subscribe<float>(gameUI.UpdateBonzoTimer, domainEvents.BonzoModeUpdater);
            subscriber.Subscribe<float>(gameUI.StartPauseTimer, domainEvents.CountDownTime);
            // OnPowerUpBegin feeds two handlers: the timer receives the whole PowerUp here, while
            // the effect handler below receives only its Type.
            subscriber.Subscribe<PowerUp>(gameUI.StartPowerUpTimer, domainEvents.OnPowerUpBegin);
            subscriber.Subscribe<GameMode>(gameUI.PowerUpTimerStatus, domainEvents.OnGameModeChanged);
            // Begin and resume both start the effect for the power-up's type, and end and pause
            // both stop it, so a paused power-up shows no effect until it resumes.
            subscriber.Subscribe<PowerUpType>(gameUI.PlayVfx, domainEvents.OnPowerUpBegin.Select(powerup =>powerup.Type));
            subscriber.Subscribe<PowerUpType>(gameUI.StopVfx, domainEvents.OnPowerUpEnd.Select(powerup =>powerup.Type));
            subscriber.Subscribe<PowerUpType>(gameUI.PlayVfx, domainEvents.OnPowerUpResume.Select(powerup =>powerup.Type));
            subscriber.Subscribe<PowerUpType>(gameUI.StopVfx, domainEvents.OnPowerUpPause.Select(powerup =>powerup.Type));
            

            // Ending the run clears every effect at once, whichever power-ups were still running.
            subscriber.Subscribe(gameUI.StopAllVfx, domainEvents.OnRunEnded);
            subscriber.Subscribe<GoalMessage>(gameUI.EmmitGlitter, domainEvents.OnGoalUpdated);

            
        }
    }
}
