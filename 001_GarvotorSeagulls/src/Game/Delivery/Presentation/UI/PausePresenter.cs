/*
 * Runs the pause menu. The view's pause button becomes a domain pause and a shown panel. Its
 * resume button becomes a countdown followed by an unpause. Its mute buttons change both the view
 * and the global sound system. The pause state reported by the domain is mirrored so that a pause
 * request while already paused is dropped. All streams are bound in the constructor, so the
 * presenter is live as soon as it is built.
 */
using System;
using Garvotor.Seagulls.Game.Core;
using Garvotor.Seagulls.Game.Core.Actions;
using Garvotor.Seagulls.Game.Core.Infrastructure;
using Garvotor.Seagulls.Game.Delivery.Presentation.UI.Interfaces;
using Garvotor.Seagulls.Game.Delivery.View.SoundEffects;
using Garvotor.Seagulls.Metagame.Core;
using Garvotor.Seagulls.Metagame.Core.Domain.Services;
using UniRx;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Delivery.Presentation.UI
{
    public class PausePresenter
    {
        private readonly PauseView view;
        private readonly GameSession gameSession;
        private readonly PauseAction pause;
        private readonly UnpauseAction unpause;
        private readonly CountDownAction countdown;
        /// <summary>
        /// Mirrors the last value from domainEvents.Pauses, and OnPause reads it to block repeated
        /// pauses.
        /// </summary>
        private bool paused;

        public PausePresenter(Subscriber subscriber,
                              DomainActions domainActions,
                              DomainEvents domainEvents,
                              PauseView view, 
                              GameSession gameSession)
        {
            pause = domainActions.Pause;
            unpause = domainActions.Unpause;
            countdown = domainActions.CountDownAction;
            this.view = view;
            this.gameSession = gameSession;
            subscriber.Subscribe<Unit>(DoPause, OnPause);
            subscriber.Subscribe(DoResume, OnResume);
            subscriber.Subscribe(DoMute, OnMute);
            subscriber.Subscribe(DoUnmute, OnUnMute);
            subscriber.Subscribe<bool>(SavePause, domainEvents.Pauses);
            // Brings the mute icon in line with a mute state set before this presenter existed.
            // Only the muted case is pushed to the view.
            CheckMute();
        }

        private IObservable<Unit> OnMute => view.Mute;

        private IObservable<Unit> OnUnMute => view.UnMute;

        private IObservable<Unit> OnResume => view.Resume;

        private void SavePause(bool pause)
        {
            paused = pause;
        }

        private void DoResume(Unit _)
        {
            countdown.Do();
            // The countdown is started before the unpause. The argument 3 is passed to
            // UnpauseAction, which decides how it is used.
            unpause.Do(3);
            view.HidePanel();
        }

        /// <summary>
        /// Pause presses are dropped once the session has ended, is over, or is already paused, so
        /// DoPause runs only during a live, unpaused run.
        /// </summary>
        private IObservable<Unit> OnPause => view.Pause
                                                  .Where(_ => !gameSession.GameEnded 
                                                              && !gameSession.GameOver 
                                                              && !paused);

        private void DoPause(Unit unused)
        {
            pause.Do();
            UnitySoundSystem.Instance.PlaySfx(SfxEvents.UiButtonPause);
            view.ShowPanel();
        }

        private void DoMute(Unit unused)
        {
            view.OnMute();
            UnitySoundSystem.Instance.OnMute();
        }

        private void DoUnmute(Unit unused)
        {
            view.OnUnMute();
            UnitySoundSystem.Instance.OnUnmute();
        }

        private void CheckMute()
        {
            if (UnitySoundSystem.Mute)
            {
                view.OnMute();
            }
        }


    }

}
