/*
 * Reports gameplay analytics by forwarding domain and UI events to the metagame metrics service:
 * Bonzo mode endings, completed goals, run endings, frame rate, replays and the end of onboarding.
 */
using Garvotor.Seagulls.Game.Core;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.Goals;
using Garvotor.Seagulls.Game.Core.Infrastructure;
using Garvotor.Seagulls.Game.Delivery.Presentation.UI.Interfaces;
using Garvotor.Seagulls.Generic;
using Garvotor.Seagulls.Metagame.Core;
using UniRx;

namespace Garvotor.Seagulls.Game.Delivery.Presentation
{
    public static class MetricsPresenter
    {
        public static void DoSubscriptions(Subscriber subscriber, DomainEvents domainEvents, UnityGameInfrastructure gameServices, MetagameServices metagameServices, GameFinishedView gameFinishedView)
        {
            var metrics = metagameServices.GetMetricsService();
            var fpsCounter = gameServices.GetFpsCounterService();
            
            subscriber.Subscribe<EndOfModeBonzoMessage>(metrics.GameplayEndBonzo, domainEvents.OnBonzoModeEnded);
            // Goal updates also carry started and progress events; only completed ones are
            // reported.
            subscriber.Subscribe<GoalMessage>(metrics.GameplayGoalAchieved, 
                domainEvents.OnGoalUpdated.Where(goal => goal.GoalEvent == GoalEvent.Completed));
            subscriber.Subscribe<EndOfLevelMessage>(metrics.GameplayEnd, domainEvents.OnRunEnded);
            // Frame rate is reported once per run end by passing the counter object itself rather
            // than a number.
            subscriber.Subscribe<FpsCounter>(metrics.PerformanceFps, domainEvents.OnRunEnded.Select(_ => fpsCounter));
            // Replays are counted from the game-over view's Restart button stream, not from a
            // domain event.
            subscriber.Subscribe(metrics.GameplayReplay, gameFinishedView.Restart);
            subscriber.Subscribe(metrics.GameplayOnboardingFinished, domainEvents.OnOnbordingEnded);
        }
    }
}
