using Garvotor.Seagulls.Game.Core.Domain;

namespace Garvotor.Seagulls.Game.Core.Actions
{
    /// <summary>
    /// Unpauses the game once the given seconds have passed.
    /// </summary>
    public class UnpauseAction
    {
        private readonly CountDown countDown;

        public UnpauseAction(CountDown countDown)
        {
            this.countDown = countDown;
        }

        public void Do(float seconds)
        {
            countDown.ResumeOnCountDown(seconds);
        }
    }
}
