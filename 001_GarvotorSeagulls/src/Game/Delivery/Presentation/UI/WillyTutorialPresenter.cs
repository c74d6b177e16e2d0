/*
 * Plays the first-run Willy tutorial when the session says it has not been seen. It shows the
 * right, left, up and down arrows in turn and then deactivates the view, each step after its own
 * delay on the pausable time stream. The session is marked as having played it when onboarding
 * ends, whether or not the sequence ran this time.
 */
using System;
using Garvotor.Seagulls.Game.Core;
using Garvotor.Seagulls.Game.Core.Infrastructure;
using Garvotor.Seagulls.Game.Delivery.View;
using Garvotor.Seagulls.Metagame.Core.Domain.Services;
using UniRx;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Delivery.Presentation.UI
{
    public static class WillyTutorialPresenter
    {
        public static void DoSubscriptions(
            Subscriber subscriber,
            DomainEvents domainEvents, 
            GameSession session,
            WillyTutorialBehavior view)
        {
            var timeline = domainEvents.PausableTime;
            // Only a FtuxWilly value of 0 starts the sequence, and any other value skips it.
            if (0 == session.FtuxWilly)
            {
                // Subscribed directly rather than through the Subscriber, and the returned
                // IDisposable is discarded.
                Tutorial(view, timeline).Subscribe();
            }
            subscriber.Subscribe(session.PlayedFtuxWilly, domainEvents.OnOnbordingEnded);
        }

        private static IObservable<float> Tutorial(
            WillyTutorialBehavior view,
            IObservable<float> timeline)
        {
            // Each WaitAndDo subscribes its wait only when the previous step emits, through
            // SelectMany, so the arrows appear strictly in this order.
            return WaitAndDo(timeline, view.TimeShowRightArrow, view.ShowArrowRight)
                .WaitAndDo(timeline, view.TimeShowLeftArrow, view.ShowArrowLeft)
                .WaitAndDo(timeline, view.TimeShowUpArrow, view.ShowArrowUp)
                .WaitAndDo(timeline, view.TimeShowDownArrow, view.ShowArrowDown)
                .WaitAndDo(timeline, view.TimeToDeactivate, view.Deactivate);
        }
        
        private static IObservable<float> WaitAndDo(
            IObservable<float> timeline,
            float time,
            Action doAction)
        {
            return Timeline
                .Wait(timeline, time)
                .Do(_ => doAction());
        }

        /// <summary>
        /// Extension form used for chaining: for every value the source emits, it starts a fresh
        /// wait on the shared timeline and runs the action when that wait emits.
        /// </summary>
        private static IObservable<float> WaitAndDo(
            this IObservable<float> source,
            IObservable<float> timeline,
            float time,
            Action doAction)
        {
            return source.SelectMany(_ => WaitAndDo(timeline, time, doAction));
        }
    }
}
