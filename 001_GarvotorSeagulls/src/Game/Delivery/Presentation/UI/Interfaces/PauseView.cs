/*
 * Pause panel that emits resume, pause, mute and unmute as Unit events, and is told to show or
 * hide itself and reflect the mute state.
 */
using UniRx;
using System;

namespace Garvotor.Seagulls.Game.Delivery.Presentation.UI.Interfaces
{
    public interface PauseView
    {
        IObservable<Unit> Resume { get; }
        IObservable<Unit> Pause { get; }
        IObservable<Unit> Mute { get; }
        IObservable<Unit> UnMute { get; }
        void ShowPanel();
        void HidePanel();
        void OnMute();
        void OnUnMute();
    }
}
