/*
 * Forwards an ungrounding event straight to the vertical movement it was given; the action keeps
 * no state of its own.
 */
using Garvotor.Seagulls.Game.Core.Domain.Movement;

namespace Garvotor.Seagulls.Game.Core.Actions.Environment
{
    public class UngroundAction
    {
        private readonly VerticalMovement verticalMovement;

        public UngroundAction(VerticalMovement verticalMovement)
        {
            this.verticalMovement = verticalMovement;
        }

        public void Do()
        {
            verticalMovement.Unground();
        }
    }
}
