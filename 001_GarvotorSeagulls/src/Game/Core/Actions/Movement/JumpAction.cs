/*
 * Turns a jump request into a Jump value on the player input subject, for whatever subscribes to
 * that input.
 */
using Garvotor.Seagulls.Game.Core.Domain;
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Actions.Movement
{
    public class JumpAction
    {
        private readonly ISubject<WillyInput> playerInput;

        public JumpAction(ISubject<WillyInput> playerInput)
        {
            this.playerInput = playerInput;
        }

        public void Do()
        {
            playerInput.OnNext(WillyInput.Jump);
        }
    }
}
