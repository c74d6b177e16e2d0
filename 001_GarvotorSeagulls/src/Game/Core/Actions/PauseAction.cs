/*
 * Pauses by pushing true into the pause subject; this action never sends false.
 */
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Actions
{
    public class PauseAction
    {
        private readonly ISubject<bool> pauses;

        public PauseAction(ISubject<bool> pauses)
        {
            this.pauses = pauses;
        }

        public void Do()
        {
            pauses.OnNext(true);
        }
    }
}
