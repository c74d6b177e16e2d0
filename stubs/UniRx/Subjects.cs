// Stand-in for UniRx (UniRx subjects): ISubject, Subject, ReplaySubject and IConnectableObservable over System.Reactive's.
using System;

namespace UniRx
{
    public interface ISubject<T> : IObserver<T>, IObservable<T>
    {
    }

    public interface IConnectableObservable<T> : IObservable<T>
    {
        IDisposable Connect();
    }

    /// <summary>
    /// UniRx's Subject is also IDisposable and exposes HasObservers; this stub offers neither.
    /// </summary>
    public class Subject<T> : ISubject<T>
    {
        private readonly System.Reactive.Subjects.Subject<T> inner = new System.Reactive.Subjects.Subject<T>();

        public void OnNext(T value) => inner.OnNext(value);
        public void OnError(Exception error) => inner.OnError(error);
        public void OnCompleted() => inner.OnCompleted();
        public IDisposable Subscribe(IObserver<T> observer) => inner.Subscribe(observer);
    }

    public class ReplaySubject<T> : ISubject<T>
    {
        private readonly System.Reactive.Subjects.ReplaySubject<T> inner = new System.Reactive.Subjects.ReplaySubject<T>();

        public void OnNext(T value) => inner.OnNext(value);
        public void OnError(Exception error) => inner.OnError(error);
        public void OnCompleted() => inner.OnCompleted();
        public IDisposable Subscribe(IObserver<T> observer) => inner.Subscribe(observer);
    }

    internal class ConnectableObservable<T> : IConnectableObservable<T>
    {
        private readonly System.Reactive.Subjects.IConnectableObservable<T> inner;

        public ConnectableObservable(System.Reactive.Subjects.IConnectableObservable<T> inner) => this.inner = inner;

        public IDisposable Connect() => inner.Connect();
        public IDisposable Subscribe(IObserver<T> observer) => inner.Subscribe(observer);
    }
}
