/*
 * Accepts the second chance by pushing true into the shared second-chance subject; what follows is
 * decided by its subscribers.
 */
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Actions
{
    public class AcceptSecondChanceAction
    {
        private readonly ISubject<bool> secondChance;

        public AcceptSecondChanceAction(ISubject<bool> secondChance)
        {
            this.secondChance = secondChance;
        }

        public void Do()
        {
            secondChance.OnNext(true);
        }
    }
}
