/*
 * Drives the end-of-run screens. After a run ends, or after Willy's first death, it waits a fixed
 * two seconds, then fills in the game-over summary or offers a second chance. Accepting pauses the
 * game and shows a rewarded video. Once the ad service has reported both that the reward ended and
 * that the video closed, the player is revived and the session's end-game flag is cleared. The
 * restart and home buttons hand control to the game infrastructure.
 */
using System;
using Garvotor.Seagulls.Game.Core;
using Garvotor.Seagulls.Game.Core.Actions;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Infrastructure;
using Garvotor.Seagulls.Game.Delivery.Presentation.UI.Interfaces;
using Garvotor.Seagulls.Metagame.Core.Domain.Services;
using Garvotor.Seagulls.Metagame.Infrastructure;
using UniRx;

namespace Garvotor.Seagulls.Game.Delivery.Presentation.UI
{
    public class GameFinishedPresenter
    {
        /// <summary>
        /// The same id is used both to request the rewarded video and to show it.
        /// </summary>
        private const string VideoRewardId = "is.videoReward";
        private readonly GameFinishedView view;
        private readonly UnityAdsService unityAdsService;
        private readonly PauseAction pause;
        private readonly DomainActions domainActions;
        /// <summary>
        /// Seconds that both AfterRunEnded overloads wait before any end-of-run UI is shown.
        /// </summary>
        private const float WaitingAnimationTime = 2f;

        
        public GameFinishedPresenter(Subscriber subscriber, DomainActions domainActions, DomainEvents domainEvents, GameFinishedView view, UnityAdsService unityAdsService, GameSession gameSession)
        {
            this.view = view;
            this.unityAdsService = unityAdsService;
            this.domainActions = domainActions;
            pause = domainActions.Pause;
            subscriber.Subscribe(DoRestart, view.Restart);
            subscriber.Subscribe(DoGoHome, view.GoHome);
            subscriber.Subscribe(DoEndOfLevel, AfterRunEnded(domainEvents.OnRunEnded));
            // First() means only the first death of a run offers a second chance.
            subscriber.Subscribe(DoShowSecondChance, AfterRunEnded(domainEvents.OnWillyDead.First()));
            subscriber.Subscribe(DoRejectSecondChance, view.RejectSecondChance);
            subscriber.Subscribe(DoAcceptSecondChance, view.AcceptSecondChance);
            // Revive and the end-game reset each call VideoRewardHasEnded, so each builds its own
            // combined stream over the ad service events.
            subscriber.Subscribe(Revive, VideoRewardHasEnded(unityAdsService));
            subscriber.Subscribe<Unit>(_ => gameSession.SetEndGame(false), VideoRewardHasEnded(unityAdsService));
        }

        private static IObservable<Unit> VideoRewardHasEnded(UnityAdsService unityAdsService)
        {
            // CombineLatest emits only after both streams have produced a value, then again on
            // each new value from either, keeping the ended event's value.
            return unityAdsService.OnVideoRewardEnded.CombineLatest(unityAdsService.OnVideoRewardClosed, (unit,_) => unit);
        }

        private static IObservable<EndOfLevelMessage> AfterRunEnded(IObservable<EndOfLevelMessage> domainEventsOnRunEnded)
        {
            // SelectMany starts a new two-second timer for each event and passes the original
            // message on when it fires.
            return domainEventsOnRunEnded.SelectMany(endOfLevel =>
                    WaitForAnimation.Select(_ => endOfLevel));
        }
        
        private static IObservable<Unit> AfterRunEnded(IObservable<Unit> domainEventsOnWillyDeath)
        {
            return domainEventsOnWillyDeath.SelectMany(_ =>
                WaitForAnimation.AsUnitObservable());
        }

        private void DoRestart()
        {
            view.HideGameOver();
            View.SoundEffects.UnitySoundSystem.Instance.PlaySfx(View.SoundEffects.SfxEvents.UiButtonPause);
            UnityGameInfrastructure.RestartGame();
        }
        
        private void DoGoHome()
        {
            view.HideGameOver();
            View.SoundEffects.UnitySoundSystem.Instance.PlaySfx(View.SoundEffects.SfxEvents.UiButtonBack);
            UnityGameInfrastructure.GoHome();
        }
        

        /// <summary>
        /// A property, so each read creates a new timer that starts counting when it is subscribed.
        /// </summary>
        private static IObservable<long> WaitForAnimation => UniRx.Observable.Timer(TimeSpan.FromSeconds(WaitingAnimationTime));
        
        private void DoEndOfLevel(EndOfLevelMessage endOfLevel)
        {
            view.ShowDistance(endOfLevel.Distance);
            view.ShowCurrency(endOfLevel.TotalCurrency);
            view.ShowScore(endOfLevel.Score);
            view.ShowHighScore(endOfLevel.HighScore);
            if (endOfLevel.HighScoreBeaten)
                view.SetNewHighScore();
            view.ShowGameOver();
            // Pausing comes last, after the summary has been filled in and shown.
            pause.Do();
        }

        private void DoShowSecondChance()
        {
            view.ShowSecondChance();
            // Both a rewarded video and an interstitial are requested as soon as the offer
            // appears, before the player answers.
            unityAdsService.RequestVideoReward(VideoRewardId);
            unityAdsService.RequestInterstitial();
        }

        private void DoRejectSecondChance()
        {
            domainActions.RejectSecondChance.Do();
            view.HideSecondChance();
        }

        private void DoAcceptSecondChance()
        {
            // The game is paused before the video plays; Revive unpauses it once the reward has
            // ended and the video is closed.
            pause.Do();
            unityAdsService.ShowVideoReward(VideoRewardId);
        }
        
        private void Revive()
        {
            view.HideSecondChance();
            // Steps run in this order: hide the offer, unpause with an argument of 3, start the
            // countdown, switch back to Willy mode, then revive.
            domainActions.Unpause.Do(3f);
            domainActions.CountDownAction.Do();
            domainActions.SwitchToWillyMode.Do();
            domainActions.Revive.Do();
        }
    }
}
