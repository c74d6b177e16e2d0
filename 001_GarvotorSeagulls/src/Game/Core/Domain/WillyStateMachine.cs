/*
 * Tracks Willy's state (Activated, Deactivated or Dead) by folding game-mode events, deaths and
 * internal loopback events, and sends player inputs to lane and vertical movement only while
 * Activated. A death is an obstacle bump during WillyMode: it reports Losing, stops frontal
 * movement and interrupts a jump. A revive reports Running, resumes frontal movement and pushes
 * Revive through the loopback, which is the only event that moves the state out of Dead.
 */
using System;
using Garvotor.Seagulls.Game.Core.Domain.Movement;
using Garvotor.Seagulls.Generic;
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Domain
{
    
    public class WillyStateMachine
    {
        public WillyStateMachine(IObservable<GameMode> gameModes, IObservable<Unit> bumpIntoObstacles,
                                 IObservable<WillyInput> inputs, IObserver<MovementState> onMovementChanged,
                                 IObservable<Unit> onRevive,
                                 FrontalMovement frontalMovement,
                                 LaneMovement laneMovement, VerticalMovement verticalMovement,
                                 WillyState initialState)
        {
            OnDeath = gameModes.WhileInGameMode(GameMode.WillyMode, bumpIntoObstacles);
            // Feeds events back into the state fold: the initial Activate and the Revive sent
            // after a revive.
            var loopback = new Subject<GameModeEvents>();
            var gameModeEvents =
                gameModes
                    .IsModeActive(GameMode.WillyMode)
                    .Merge(OnDeath.Select(_ => GameModeEvents.Die))
                    .Merge(loopback);
            // Scan starts from initialState and holds the state only while it is subscribed; its
            // subscriber is the WithLatestFrom in InputsWhenActivated below.
            var states =
                gameModeEvents.Scan(initialState, ChangeState);
            InputsWhenActivated(inputs, states)
                .Subscribe(input => input.MatchValueDo()
                                         .To(WillyInput.MoveLeft, () => laneMovement.MoveLeft())
                                         .To(WillyInput.MoveRight, () => laneMovement.MoveRight())
                                         .To(WillyInput.Jump, () => verticalMovement.Jump())
                                         .To(WillyInput.Roll, () => verticalMovement.Roll())
                                         .Map());
            OnDeath.Subscribe(_ => StopMovement(onMovementChanged, frontalMovement, verticalMovement));
            onRevive.Subscribe(_ => ResumeMovement(onMovementChanged, frontalMovement, verticalMovement, loopback));
            VerticalMovement = verticalMovement.Movement;
            HorizontalMovement = laneMovement.Movement;
            // Sent last, after the state subscription exists; a Subject doesn't replay, so sent
            // any earlier this event would be lost.
            loopback.OnNext(GameModeEvents.Activate);
        }
        
        public IObservable<float> VerticalMovement { get; }
        public IObservable<float> HorizontalMovement { get; }
        public IObservable<Unit> OnDeath { get; }
        
        /// <summary>
        /// Each input is paired with the latest state. Inputs that arrive before any state has been
        /// emitted are dropped by WithLatestFrom, and inputs while Deactivated or Dead are filtered
        /// out.
        /// </summary>
        private static IObservable<WillyInput> InputsWhenActivated(IObservable<WillyInput> input,
                                                                   IObservable<WillyState> states) =>
            input.WithLatestFrom(states, Tuple.Create)
                 .Where(inputsAndState => inputsAndState.Item2 == WillyState.Activated)
                 .Select(inputsAndState => inputsAndState.Item1);

        private static void StopMovement(IObserver<MovementState> onMovementChanged,
                                         FrontalMovement frontalMovement,
                                         VerticalMovement verticalMovement)
        {
            onMovementChanged.OnNext(MovementState.Losing);
            frontalMovement.Stop();
            verticalMovement.InterruptJump();
        }

        /// <summary>
        /// Revive goes out after frontal movement resumes, so inputs reach movement again only once
        /// running has restarted.
        /// </summary>
        private static void ResumeMovement(IObserver<MovementState> onMovementChanged,
                                           FrontalMovement frontalMovement,
                                           VerticalMovement verticalMovement,
                                           Subject<GameModeEvents> loopback)
        {
            onMovementChanged.OnNext(MovementState.Running);
            frontalMovement.Resume();
            loopback.OnNext(GameModeEvents.Revive);
        }

        /// <summary>
        /// From Activated, Die gives Dead. From Dead, Activate or Deactivate leave it Dead, and
        /// only Revive returns it to Activated. Revive while not dead keeps the previous state.
        /// </summary>
        private static WillyState ChangeState(WillyState previous, GameModeEvents @event)
        {
            if (previous == WillyState.Dead)
                return DeadState(@event);

            switch (@event)
            {
                case GameModeEvents.Die:
                    return WillyState.Dead;
                case GameModeEvents.Deactivate:
                    return WillyState.Deactivated;
                case GameModeEvents.Activate:
                    return WillyState.Activated;
                default:
                    return previous;
            }
        }

        private static WillyState DeadState(GameModeEvents @event)
            => @event == GameModeEvents.Revive ? WillyState.Activated : WillyState.Dead;
    }
}
