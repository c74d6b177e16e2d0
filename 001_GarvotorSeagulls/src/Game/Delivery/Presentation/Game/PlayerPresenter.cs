/*
 * Wires domain event streams to the player's animation view, pairing each view handler with one
 * observable through the shared subscriber so the domain never calls the view directly. Powerup
 * events are reduced to their PowerUpType before they reach the view.
 */
using Garvotor.Seagulls.Game.Core;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.Movement;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using Garvotor.Seagulls.Game.Delivery.Scene;
using UniRx;

namespace Garvotor.Seagulls.Game.Delivery.Presentation.Game
{
    public static class PlayerPresenter
    {
        public static void DoSubscriptions(Subscriber subscriber, DomainEvents domainEvents, PlayerAnimation view)
        {
            subscriber.Subscribe(view.UpdateHorizontalPosition, domainEvents.SidewaysMovement);
            subscriber.Subscribe(view.UpdateVerticalPosition, domainEvents.VerticalPlayerMovement);
            // Pauses feeds two handlers, one for each character's animation, so a single pause
            // event stops both.
            subscriber.Subscribe(view.PauseWillyAnimation, domainEvents.Pauses);
            subscriber.Subscribe(view.PauseBonzoAnimations, domainEvents.Pauses);
            subscriber.Subscribe<SpeedIncreasedMessage>(view.OnSpeedIncreased, domainEvents.OnSpeedIncreased);
            subscriber.Subscribe<MovementState>(view.Animate, domainEvents.OnMovementChanged);
            subscriber.Subscribe<GameMode>(view.OnChangeMode, domainEvents.OnGameModeChanged);
            subscriber.Subscribe<GameMode>(view.OnChangeModeTransition, domainEvents.OnChangeModeReady);
            // Begin and resume both switch a powerup visual on, and end and pause both switch it
            // off, so a paused powerup looks like an ended one until it resumes.
            subscriber.Subscribe(view.ActivatePowerupVisual, domainEvents.OnPowerUpBegin.Select(powerup => powerup.Type));
            subscriber.Subscribe(view.DeactivatePowerupVisual,domainEvents.OnPowerUpEnd.Select(powerup => powerup.Type));
            subscriber.Subscribe(view.ActivatePowerupVisual,domainEvents.OnPowerUpResume.Select(powerup => powerup.Type));
            subscriber.Subscribe(view.DeactivatePowerupVisual,domainEvents.OnPowerUpPause.Select(powerup => powerup.Type));
            subscriber.Subscribe<EndOfLevelMessage>(view.DeactivateAllPowerUpVisual, domainEvents.OnRunEnded);
            // Entering Bonzo mode clears only the coin magnet visual; any other active powerup
            // visual is left as it is.
            subscriber.Subscribe<GameMode>(_ => view.DeactivatePowerupVisual(PowerUpType.CoinMagnet), domainEvents.OnBonzoModeBegin);
        }
    }
}
