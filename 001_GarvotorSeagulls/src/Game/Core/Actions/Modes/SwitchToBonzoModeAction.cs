/*
 * Puts the game into Bonzo mode through the switcher, then publishes Activate on the Bonzo mode
 * event subject.
 */
using Garvotor.Seagulls.Game.Core.Domain;
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Actions.Modes
{
    public class SwitchToBonzoModeAction
    {
        private readonly ISubject<GameModeEvents> bonzoEvents;
        private readonly GameModeSwitcher gameModeSwitcher;

        public SwitchToBonzoModeAction(ISubject<GameModeEvents> bonzoEvents, GameModeSwitcher gameModeSwitcher)
        {
            this.bonzoEvents = bonzoEvents;
            this.gameModeSwitcher = gameModeSwitcher;
        }

        public void Do()
        {
            // The switch comes first, so subscribers to Activate run only after the switcher has
            // been asked to change mode.
            gameModeSwitcher.SwitchToBonzo();
            bonzoEvents.OnNext(GameModeEvents.Activate);
        }
    }
}
