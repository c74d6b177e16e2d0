using System;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.Goals;
using Garvotor.Seagulls.Game.Delivery.View.SoundEffects;
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Actions
{
    /// <summary>
    /// Starts a run. Chunks are initialised before the game modes are connected, because chunk
    /// generation subscribes to the modes and would miss the first one otherwise.
    /// </summary>
    public class StartGameCoreAction
    {
        private readonly GoalsTracker goalsTracker;
        private readonly Action initializeChunks;
        private readonly GameModeSwitcher gameModeSwitcher;
        private readonly ISubject<BgmEvents> onBgm;
        private readonly ISubject<BgmEvents> onStopBgm;

        public StartGameCoreAction(GoalsTracker goalsTracker, Action initializeChunks, GameModeSwitcher gameModeSwitcher,
                                   ISubject<BgmEvents> onBgm, ISubject<BgmEvents> onStopBgm)
        {
            this.goalsTracker = goalsTracker;
            this.initializeChunks = initializeChunks;
            this.gameModeSwitcher = gameModeSwitcher;
            this.onBgm = onBgm;
            this.onStopBgm = onStopBgm;
        }

        public void Do()
        {
            goalsTracker.Start();
            initializeChunks();
            gameModeSwitcher.Start();
            onStopBgm.OnNext(BgmEvents.Main);
            onBgm.OnNext(BgmEvents.Gameplay);
        }
    }
}
