/*
 * Turns a roll request into a Roll value on the player input subject, for whatever subscribes to
 * that input.
 */
using Garvotor.Seagulls.Game.Core.Domain;
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Actions.Movement
{
    public class RollAction
    {
        private readonly ISubject<WillyInput> playerInput;

        public RollAction(ISubject<WillyInput> playerInput)
        {
            this.playerInput = playerInput;
        }

        public void Do()
        {
            playerInput.OnNext(WillyInput.Roll);
        }
    }
}
