using UniRx;

namespace Garvotor.Seagulls.Game.Core.Actions
{
    /// <summary>
    /// Starts the countdown shown before the game resumes.
    /// </summary>
    public class CountDownAction
    {
        private readonly ISubject<Unit> onResumeGamePlay;

        public CountDownAction(ISubject<Unit> onResumeGamePlay)
        {
            this.onResumeGamePlay = onResumeGamePlay;
        }

        public void Do()
        {
            onResumeGamePlay.OnNext(Unit.Default);
        }
    }
}
