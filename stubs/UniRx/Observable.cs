// Stand-in for UniRx (UniRx.Observable): the factories and operators the project calls, each handed on to System.Reactive with UniRx's meaning.
using System;
using System.Collections.Generic;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        // Factories
        public static IObservable<T> Return<T>(T value) => Rx.Return(value);
        public static IObservable<Unit> ReturnUnit() => Rx.Return(Unit.Default);
        public static IObservable<T> Empty<T>() => Rx.Empty<T>();
        public static IObservable<T> Throw<T>(Exception error) => Rx.Throw<T>(error);

        // Operators
        public static IObservable<R> Select<T, R>(this IObservable<T> source, Func<T, R> selector) => Rx.Select(source, selector);
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);
        public static IObservable<R> SelectMany<T, R>(this IObservable<T> source, Func<T, IObservable<R>> selector) => Rx.SelectMany(source, selector);
        public static IObservable<R> SelectMany<T, R>(this IObservable<T> source, Func<T, IEnumerable<R>> selector) => Rx.SelectMany(source, selector);
        public static IObservable<A> Scan<T, A>(this IObservable<T> source, A seed, Func<A, T, A> accumulator) => Rx.Scan(source, seed, accumulator);
        public static IObservable<T> StartWith<T>(this IObservable<T> source, T value) => Rx.StartWith(source, value);

        public static IObservable<R> CombineLatest<T1, T2, R>(this IObservable<T1> left, IObservable<T2> right, Func<T1, T2, R> selector) =>
            Rx.CombineLatest(left, right, selector);
        public static IObservable<R> CombineLatest<T1, T2, T3, R>(this IObservable<T1> s1, IObservable<T2> s2, IObservable<T3> s3, Func<T1, T2, T3, R> selector) =>
            Rx.CombineLatest(s1, s2, s3, selector);
        public static IObservable<R> CombineLatest<T1, T2, T3, T4, T5, R>(this IObservable<T1> s1, IObservable<T2> s2, IObservable<T3> s3,
            IObservable<T4> s4, IObservable<T5> s5, Func<T1, T2, T3, T4, T5, R> selector) => Rx.CombineLatest(s1, s2, s3, s4, s5, selector);
        public static IObservable<R> WithLatestFrom<T1, T2, R>(this IObservable<T1> left, IObservable<T2> right, Func<T1, T2, R> selector) =>
            Rx.WithLatestFrom(left, right, selector);

        // UniRx's First/FirstOrDefault/LastOrDefault are observables, not blocking calls.
        public static IObservable<T> First<T>(this IObservable<T> source) => Rx.FirstAsync(source);
        public static IObservable<T> First<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.FirstAsync(source, predicate);
        public static IObservable<T> FirstOrDefault<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.FirstOrDefaultAsync(source, predicate);
        public static IObservable<T> LastOrDefault<T>(this IObservable<T> source) => Rx.LastOrDefaultAsync(source);

        public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.TakeWhile(source, predicate);
        public static IObservable<T> TakeUntil<T, TOther>(this IObservable<T> source, IObservable<TOther> other) => Rx.TakeUntil(source, other);
        public static IObservable<T> Skip<T>(this IObservable<T> source, int count) => Rx.Skip(source, count);
        public static IObservable<T> Merge<T>(this IObservable<T> first, params IObservable<T>[] seconds)
        {
            var all = new IObservable<T>[seconds.Length + 1];
            all[0] = first;
            seconds.CopyTo(all, 1);
            return Rx.Merge(all);
        }
        public static IObservable<T> Concat<T>(this IObservable<T> first, params IObservable<T>[] seconds)
        {
            var all = new IObservable<T>[seconds.Length + 1];
            all[0] = first;
            seconds.CopyTo(all, 1);
            return Rx.Concat(all);
        }
        public static IObservable<T> Concat<T>(this IObservable<IObservable<T>> sources) => Rx.Concat(sources);
        public static IObservable<T> Switch<T>(this IObservable<IObservable<T>> sources) => Rx.Switch(sources);

        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext) => Rx.Do(source, onNext);
        public static IObservable<T> DoOnCompleted<T>(this IObservable<T> source, Action onCompleted) => Rx.Do(source, _ => { }, onCompleted);
        public static IObservable<T> DoOnSubscribe<T>(this IObservable<T> source, Action onSubscribe) =>
            Rx.Defer(() => { onSubscribe(); return source; });
        public static IObservable<Unit> AsUnitObservable<T>(this IObservable<T> source) => Rx.Select(source, _ => Unit.Default);
        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source) => Rx.DistinctUntilChanged(source);
        public static IObservable<T> DistinctUntilChanged<T, K>(this IObservable<T> source, Func<T, K> keySelector) => Rx.DistinctUntilChanged(source, keySelector);
        public static IObservable<R> Pairwise<T, R>(this IObservable<T> source, Func<T, T, R> selector) =>
            Rx.Select(Rx.Where(Rx.Buffer(source, 2, 1), pair => pair.Count == 2), pair => selector(pair[0], pair[1]));
        public static IConnectableObservable<T> Publish<T>(this IObservable<T> source) => new ConnectableObservable<T>(Rx.Publish(source));
        public static IObservable<T> Share<T>(this IObservable<T> source) => Rx.RefCount(Rx.Publish(source));
        public static IObservable<IList<T>> ToList<T>(this IObservable<T> source) => Rx.ToList(source);
        public static IObservable<T> Catch<T, TException>(this IObservable<T> source, Func<TException, IObservable<T>> handler)
            where TException : Exception => Rx.Catch(source, handler);
    }
}
