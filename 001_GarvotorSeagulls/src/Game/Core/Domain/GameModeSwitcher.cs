/*
 * Owns the current game mode and the signals around mode changes. Mode requests go into a private
 * subject, published as GameModes starting with WillyMode, and nothing flows until Start connects
 * it. ChangeModeReady announces a target mode ahead of the mode itself. Bonzo mode is left
 * automatically when its time runs out or an obstacle is hit.
 */
using System;
using Garvotor.Seagulls.Game.Core.Infrastructure;
using Garvotor.Seagulls.Generic;
using UniRx;
using Unit = UniRx.Unit;

namespace Garvotor.Seagulls.Game.Core.Domain
{
    public class GameModeSwitcher
    {
        private readonly float modeChangeDelay;
        private readonly ISubject<GameMode> gameModes;
        private readonly ISubject<GameMode> changeModeReady;
        private readonly IObservable<float> timeline;

        public GameModeSwitcher(IObservable<float> timeline, IObservable<Unit> onBumpIntoObstacle, int bonzoModeTime, float modeChangeDelay)
        {
            this.modeChangeDelay = modeChangeDelay;
            gameModes = new Subject<GameMode>();
            changeModeReady = new Subject<GameMode>();
            BonzoTimer = new Subject<float>();
            this.timeline = timeline;
            // Publish gives all subscribers one shared source, so the subscriptions made in this
            // constructor see the starting WillyMode once Start connects.
            GameModes = gameModes.StartWith(GameMode.WillyMode).Publish();
            ChangeModeReady = changeModeReady.StartWith(GameMode.WillyMode);
            // In Bonzo mode, the first time-up or obstacle bump announces Willy as ready, then
            // goes through TimeLineDelay with modeChangeDelay before GoBackTo pushes WillyMode.
            GameModes.WhileInGameMode(GameMode.BonzoMode, Observable.Merge(WhenTimeIsUp(bonzoModeTime), onBumpIntoObstacle)).Do(_ => changeModeReady.OnNext(GameMode.WillyMode)).TimeLineDelay(timeline, modeChangeDelay).GoBackTo(GameMode.WillyMode, gameModes);
            // Emits the earlier mode of each consecutive pair, so nothing comes out before the
            // second mode: Willy then Bonzo gives Willy.
            PreviousMode = GameModes.Pairwise((previous, current) => previous);
            // Scan state belongs to one subscription and WhileInGameMode resubscribes on each
            // Bonzo entry, so the timer restarts at 0 each time and stops at the next mode value.
            BonzoTimer = GameModes.WhileInGameMode(GameMode.BonzoMode, ScanTime(timeline));
        }

        public IConnectableObservable<GameMode> GameModes { get; }

        public IObservable<GameMode> ChangeModeReady { get; }

        public IObservable<float> BonzoTimer { get; }

        public IObservable<GameMode> PreviousMode { get; }

        private static IObservable<float> ScanTime(IObservable<float> timeline)
        {
            return timeline.Scan(0f, (totalTime, deltaTime) => totalTime + deltaTime);
        }

        public void Start()
        {
            GameModes.Connect();
        }

        public void SwitchToWilly()
        {
            // Switches with no ChangeModeReady signal, unlike SwitchToBonzo.
            gameModes.OnNext(GameMode.WillyMode);
        }

        public void SwitchToBonzo()
        {
            // Ready is announced before the mode change is handed to TimeLineDelay.
            changeModeReady.OnNext(GameMode.BonzoMode);
            gameModes.TimeLineDelay(GameMode.BonzoMode, timeline, modeChangeDelay);
        }

        private IObservable<Unit> WhenTimeIsUp(float time)
        {
            // First makes time-up fire at most once per subscription.
            return timeline.EmitOnThreshold(time).First();
        }
    }
}
