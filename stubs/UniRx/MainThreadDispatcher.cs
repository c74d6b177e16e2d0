// Stand-in for UniRx (UniRx.MainThreadDispatcher and Scheduler.MainThread): runs per-frame work and frame-timed
// actions inside the engine stand-in's frame loop, with no threads of its own; other threads may schedule and cancel.
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using UnityEngine;

namespace UniRx
{
    public class MainThreadDispatcher : MonoBehaviour
    {
        private static MainThreadDispatcher instance;
        private static readonly List<Action> updates = new List<Action>();

        /// <summary>Registers an action run on every Update; made again if Engine.Reset destroyed it.</summary>
        internal static IDisposable OnUpdate(Action action)
        {
            Ensure();
            updates.Add(action);
            return Disposable.Create(() => updates.Remove(action));
        }

        internal static void Ensure()
        {
            if (instance != null)
            {
                return;
            }
            updates.Clear();
            FrameScheduler.Instance.Clear();
            var gameObject = new GameObject("MainThreadDispatcher");
            instance = gameObject.AddComponent<MainThreadDispatcher>();
            DontDestroyOnLoad(gameObject);
        }

        private void Update()
        {
            FrameScheduler.Instance.Advance(Time.deltaTime);
            foreach (var action in updates.ToArray())
            {
                if (updates.Contains(action))
                {
                    action();
                }
            }
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
                updates.Clear();
                FrameScheduler.Instance.Clear();
            }
        }
    }

    /// <summary>
    /// A System.Reactive scheduler whose clock is the sum of the frames' Time.deltaTime. As on UniRx's main-thread
    /// scheduler, work is never run in the frame it was scheduled in, even when it is due at once.
    /// </summary>
    internal class FrameScheduler : IScheduler
    {
        public static readonly FrameScheduler Instance = new FrameScheduler();

        private static readonly DateTimeOffset Epoch = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
        private readonly List<Item> items = new List<Item>();
        private double clock;
        private long frame;

        private class Item
        {
            public double Due;
            public long Frame;
            public Func<IDisposable> Run;
            public IDisposable Result;
        }

        /// <summary>
        /// This clock starts at a fixed epoch, moves only with summed frame time and is set back to
        /// the epoch by Clear, while UniRx's main-thread scheduler reports wall-clock time.
        /// </summary>
        public DateTimeOffset Now => Epoch + TimeSpan.FromSeconds(clock);

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action) =>
            Schedule(state, TimeSpan.Zero, action);

        /// <summary>
        /// An absolute due time is measured against this frame clock, so a time taken from
        /// DateTimeOffset.Now lies many years ahead here and will not come due, unlike on UniRx.
        /// </summary>
        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action) =>
            Schedule(state, dueTime - Now, action);

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            MainThreadDispatcher.Ensure();
            var item = new Item { Due = clock + Math.Max(dueTime.TotalSeconds, 0), Frame = frame, Run = () => action(this, state) };
            lock (items)
            {
                items.Add(item);
            }
            return Disposable.Create(() =>
            {
                lock (items)
                {
                    items.Remove(item);
                }
                item.Result?.Dispose();
            });
        }

        internal void Clear()
        {
            lock (items)
            {
                items.Clear();
                clock = 0;
            }
        }

        internal void Advance(float deltaTime)
        {
            clock += deltaTime;
            frame++;
            while (true)
            {
                Item next = null;
                lock (items)
                {
                    foreach (var item in items)
                    {
                        if (item.Due <= clock && item.Frame < frame && (next == null || item.Due < next.Due))
                        {
                            next = item;
                        }
                    }
                    if (next == null)
                    {
                        return;
                    }
                    items.Remove(next);
                }
                next.Result = next.Run();
            }
        }
    }
}
