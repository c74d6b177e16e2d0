/*
 * Forwards a grounding event straight to the vertical movement it was given; the action keeps no
 * state of its own.
 */
using Garvotor.Seagulls.Game.Core.Domain.Movement;

namespace Garvotor.Seagulls.Game.Core.Actions.Environment
{
    public class GroundAction
    {
        private readonly VerticalMovement verticalMovement;

        public GroundAction(VerticalMovement verticalMovement)
        {
            this.verticalMovement = verticalMovement;
        }

        public void Do()
        {
            verticalMovement.Ground();
        }
    }
}
