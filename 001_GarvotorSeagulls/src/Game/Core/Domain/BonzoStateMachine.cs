/*
 * Passes sideways movement values through only while Bonzo mode is active. Game modes become
 * activate/deactivate events, then a state, which is paired with the latest movement value, and
 * pairs whose state is not Active are dropped.
 */
using System;
using Garvotor.Seagulls.Game.Core.Domain.Movement;
using UniRx;
using Tuple = System.Tuple;

namespace Garvotor.Seagulls.Game.Core.Domain
{
    public class BonzoStateMachine
    {
        public BonzoStateMachine(SidewaysMovement sidewaysMovement, IObservable<GameMode> gameModes)
        {
            // CombineLatest emits when either side changes, so entering Bonzo mode replays the
            // last movement value at once, if movement has emitted before.
            Movement = gameModes
                .IsModeActive(GameMode.BonzoMode)
                .Select(ChangeState)
                .CombineLatest(sidewaysMovement.Movement, Tuple.Create)
                .Where(state => state.Item1 == BonzoState.Active)
                .Select(state => state.Item2);
        }

        public IObservable<float> Movement { get; }
        
        private static BonzoState ChangeState(GameModeEvents @event)
        {
            if (@event == GameModeEvents.Activate)
                return BonzoState.Active;
            if (@event == GameModeEvents.Deactivate)
                return BonzoState.Deactive;
            return BonzoState.Deactive;
        }
    }
}
