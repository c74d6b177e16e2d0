/*
 * Revives the player by emitting a Unit on the revive subject; what a revive does is up to its
 * subscribers.
 */
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Actions
{
    public class ReviveAction
    {
        private readonly ISubject<Unit> onRevive;

        public ReviveAction(ISubject<Unit> onRevive)
        {
            this.onRevive = onRevive;
        }

        public void Do()
        {
            onRevive.OnNext(Unit.Default);
        }
    }
}
