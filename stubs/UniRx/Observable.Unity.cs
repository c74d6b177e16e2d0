// Stand-in for UniRx (Unity parts of UniRx.Observable and its trigger extensions): EveryUpdate, Timer, Delay and
// Timeout on the engine stand-in's frame loop, ObserveOnMainThread, TakeUntilDestroy and TakeUntilDisable.
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        /// <summary>Emits 0, 1, 2... once per frame, from the frame after subscription.</summary>
        public static IObservable<long> EveryUpdate() =>
            Rx.Create<long>(observer =>
            {
                long count = 0;
                return MainThreadDispatcher.OnUpdate(() => observer.OnNext(count++));
            });

        public static IObservable<long> Timer(TimeSpan dueTime) => Rx.Timer(dueTime, FrameScheduler.Instance);
        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Delay(source, dueTime, FrameScheduler.Instance);
        public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Timeout(source, dueTime, FrameScheduler.Instance);

        /// <summary>Everything already runs on the one frame loop.</summary>
        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source) => source;

        public static IObservable<T> TakeUntilDestroy<T>(this IObservable<T> source, Component target) =>
            Rx.TakeUntil(source, ObservableTrigger.Of(target).Destroyed);

        public static IObservable<T> TakeUntilDisable<T>(this IObservable<T> source, Component target) =>
            Rx.TakeUntil(source, ObservableTrigger.Of(target).Disabled);
    }

    /// <summary>Added to a GameObject to report its OnDisable and OnDestroy.</summary>
    public class ObservableTrigger : MonoBehaviour
    {
        // Kept outside the component so that a clone made by Instantiate shares none of them.
        private static readonly Dictionary<ObservableTrigger, Subject<Unit>> destroyed = new Dictionary<ObservableTrigger, Subject<Unit>>();
        private static readonly Dictionary<ObservableTrigger, Subject<Unit>> disabled = new Dictionary<ObservableTrigger, Subject<Unit>>();

        internal static ObservableTrigger Of(Component target)
        {
            var trigger = target.GetComponent<ObservableTrigger>();
            return trigger != null ? trigger : target.gameObject.AddComponent<ObservableTrigger>();
        }

        internal IObservable<Unit> Destroyed => Get(destroyed);
        internal IObservable<Unit> Disabled => Get(disabled);

        private Subject<Unit> Get(Dictionary<ObservableTrigger, Subject<Unit>> subjects)
        {
            Subject<Unit> subject;
            if (!subjects.TryGetValue(this, out subject))
            {
                subject = new Subject<Unit>();
                subjects[this] = subject;
            }
            return subject;
        }

        private void OnDisable()
        {
            Subject<Unit> subject;
            if (disabled.TryGetValue(this, out subject))
            {
                subject.OnNext(Unit.Default);
            }
        }

        private void OnDestroy()
        {
            Subject<Unit> subject;
            if (destroyed.TryGetValue(this, out subject))
            {
                subject.OnNext(Unit.Default);
                subject.OnCompleted();
            }
            destroyed.Remove(this);
            disabled.Remove(this);
        }
    }

    public static class UnityUIComponentExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this UnityEngine.UI.Button button) =>
            Rx.Create<Unit>(observer =>
            {
                UnityEngine.Events.UnityAction handler = () => observer.OnNext(Unit.Default);
                button.onClick.AddListener(handler);
                return Disposable.Create(() => button.onClick.RemoveListener(handler));
            });
    }
}
