/*
 * Routes gameplay audio through the sound system singleton. Start swaps the background music from
 * the main track to the gameplay one. DoSubscriptions maps input swipes, domain sound events and
 * completed goals onto sound effects, and a run ending both stops the gameplay music and plays the
 * death effect.
 */
using System;
using Garvotor.Seagulls.Game.Core;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.Services;
using Garvotor.Seagulls.Game.Delivery.View.SoundEffects;
using UniRx;

namespace Garvotor.Seagulls.Game.Delivery.Presentation.Game
{
    public static class SoundPresenter
    {
        public static void Start() {
            UnitySoundSystem.Instance.StopBgm(BgmEvents.Main);
            UnitySoundSystem.Instance.PlayBgm(BgmEvents.Gameplay);
        }
        
        public static void DoSubscriptions(Subscriber subscriber, GameServices services, DomainEvents events)
        {
            var soundService = UnitySoundSystem.Instance;
            
            var inputService = services.GetInputService;
            // Left and right input are merged into one Swipe effect, so either direction sounds
            // the same.
            subscriber.Subscribe(soundService.PlaySfx, Swipe(inputService));
            subscriber.Subscribe(soundService.PlaySfx, events.OnSfx);
            subscriber.Subscribe(soundService.PlaySfx, OnGoalCompleted(events));
            
            subscriber.Subscribe<EndOfLevelMessage>(soundService.StopGameplayBgm, events.OnRunEnded);
            subscriber.Subscribe<EndOfLevelMessage>(soundService.PlayDeathSfx, events.OnRunEnded);
        }

        private static IObservable<SfxEvents> Swipe(InputService inputService)
        {
            return Observable.Merge(inputService.Left, inputService.Right)
                .Select(_ => SfxEvents.Swipe);
        }

        /// <summary>
        /// The goal message contents are dropped; every completion plays the same effect.
        /// </summary>
        private static IObservable<SfxEvents> OnGoalCompleted(DomainEvents events)
        {
            return events.OnGoalCompleted
                .Select(_ => SfxEvents.GoalCompleted);
        }
    }
}
