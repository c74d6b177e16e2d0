using UniRx;

namespace Garvotor.Seagulls.Game.Core.Actions
{
    /// <summary>
    /// Refuses the second chance, which ends the run.
    /// </summary>
    public class RejectSecondChanceAction
    {
        private readonly ISubject<bool> secondChance;

        public RejectSecondChanceAction(ISubject<bool> secondChance)
        {
            this.secondChance = secondChance;
        }

        public void Do()
        {
            secondChance.OnNext(false);
        }
    }
}
