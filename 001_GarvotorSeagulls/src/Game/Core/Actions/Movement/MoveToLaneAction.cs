/*
 * Publishes the direction fixed at construction on the player input subject each time Do runs.
 */
using Garvotor.Seagulls.Game.Core.Domain;
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Actions.Movement
{
    /// <summary>
    /// One instance per direction: MoveLeft or MoveRight.
    /// </summary>
    public class MoveToLaneAction
    {
        /// <summary>
        /// This value is never checked, so any WillyInput given here is what Do emits, not only a
        /// lane move.
        /// </summary>
        private readonly WillyInput direction;
        private readonly ISubject<WillyInput> playerInput;

        public MoveToLaneAction(WillyInput direction, ISubject<WillyInput> playerInput)
        {
            this.direction = direction;
            this.playerInput = playerInput;
        }

        public void Do()
        {
            playerInput.OnNext(direction);
        }
    }
}
