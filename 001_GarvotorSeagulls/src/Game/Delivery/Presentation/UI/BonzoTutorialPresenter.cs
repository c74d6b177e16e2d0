/*
 * Shows the Bonzo tutorial overlay the first time a player enters Bonzo mode. When the session's
 * FtuxBonzo value is zero, the first switch to BonzoMode shows the view, fades it out over
 * TimeOnScreen on the pausable timeline and hides it when the fade completes.
 */
using System;
using Garvotor.Seagulls.Game.Core;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Infrastructure;
using Garvotor.Seagulls.Game.Delivery.View;
using Garvotor.Seagulls.Metagame.Core.Domain.Services;
using UniRx;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Delivery.Presentation.UI
{
    public static class BonzoTutorialPresenter
    {
        public static void DoSubscriptions(Subscriber subscriber, BonzoTutorialBehaviour view, DomainEvents domainEvents, GameSession gameSession)
        {
            var timeline = domainEvents.PausableTime;
            var onGameModeChanged = domainEvents.OnGameModeChanged;

            if (gameSession.FtuxBonzo == 0)
                ShowOnModeChange(view, onGameModeChanged, timeline);
            
            // Subscribed whatever the FtuxBonzo value, so the session is updated whenever the
            // domain raises OnBonzoModeFtux.
            subscriber.Subscribe(gameSession.PlayedFtuxBonzo, domainEvents.OnBonzoModeFtux);
        }

        private static void ShowOnModeChange(BonzoTutorialBehaviour view, IObservable<GameMode> onGameModeChanged, IObservable<float> timeline)
        {
            // First completes after the first BonzoMode value, so the overlay can appear once per
            // subscription; this chain is not registered with the subscriber.
            onGameModeChanged
                .First(x => x == GameMode.BonzoMode)
                .Do(_ => view.Show())
                .SelectMany(_ => CalculateFade(view, timeline))
                .Subscribe(view.Fade, view.Hide);
        }

        private static IObservable<float> CalculateFade(BonzoTutorialBehaviour view, IObservable<float> timeline)
        {
            // Each timer value is divided by TimeOnScreen; with TimeOnScreen 2, a value of 1 gives
            // 0.5 and Fade sets the alpha to 0.5.
            return Timeline.Timer(timeline, view.TimeOnScreen).Select(time => time / view.TimeOnScreen);
        }
    }
}
