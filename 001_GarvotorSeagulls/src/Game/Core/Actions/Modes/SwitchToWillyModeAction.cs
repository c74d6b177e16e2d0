/*
 * Returns the game to Willy mode through the switcher; unlike the Bonzo switch, it publishes no
 * mode event.
 */
using Garvotor.Seagulls.Game.Core.Domain;

namespace Garvotor.Seagulls.Game.Core.Actions.Modes
{
    public class SwitchToWillyModeAction
    {
        private readonly GameModeSwitcher gameModeSwitcher;

        public SwitchToWillyModeAction(GameModeSwitcher gameModeSwitcher)
        {
            this.gameModeSwitcher = gameModeSwitcher;
        }

        public void Do()
        {
            gameModeSwitcher.SwitchToWilly();
        }
    }
}
