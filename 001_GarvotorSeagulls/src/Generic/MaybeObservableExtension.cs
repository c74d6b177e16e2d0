/*
 * Bridges Maybe and Either values into UniRx streams. A present Maybe or a right Either becomes a
 * single emitted value. Nothing becomes either an empty stream or an error, and a left Either
 * becomes an error carrying that exception. The stream operators build on these conversions to map
 * values, fall back to alternatives and recover from errors.
 */
using System;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Seagulls.Generic
{
    public static class MaybeObservableExtension
    {
        public static IObservable<T> ToFailingObservable<T>(this Maybe<T> maybe)
        {
            // Nothing raises a plain Exception with the message "Nothing".
            return maybe.SelectOrElse(Observable.Return, () => Observable.Throw<T>(new Exception("Nothing")));
        }
        
        public static IObservable<R> ToFailingObservable<L,R>(this Either<L,R> either) where L: Exception
        {
            return either.SelectOrElse(Observable.Throw<R>, Observable.Return);
        }
        
        public static IObservable<T> ToObservable<T>(this Maybe<T> maybe)
        {
            // Nothing completes without emitting, so SelectMaybe drops such values, while
            // SelectMaybeOrFail ends the stream with an error.
            return maybe.SelectOrElse(Observable.Return, Observable.Empty<T>);
        }

        public static IObservable<O> SelectMaybe<I,O>(this IObservable<I> observable, Func<I,Maybe<O>> map)
        {
            return observable.SelectMany(i => map(i).ToObservable());
        }
        
        public static IObservable<O> SelectMaybeOrFail<I,O>(this IObservable<I> observable, Func<I,Maybe<O>> map)
        {
            return observable.SelectMany(i => map(i).ToFailingObservable());
        }

        public static IObservable<O> ThenWaitFor<I,O>(this Maybe<I> maybe, Func<I,IObservable<O>> ifPresent)
        {
            return maybe.ToObservable().SelectMany(ifPresent);
        }
        
        public static IObservable<T> OrWaitFor<T>(this Maybe<T> maybe, IObservable<T> ifNothing)
        {
            // Only the first value from either source is kept; with Nothing, the result waits for
            // ifNothing.
            return Observable.Merge(maybe.ToObservable(), ifNothing).First();
        }
        
        public static IObservable<T> OrMaybe<T>(this IObservable<T> source, Func<Maybe<T>> maybe)
        {
            // The fallback is evaluated only when source errors, and an error of any type triggers
            // it.
            return source.Catch((Exception _) => maybe().ToFailingObservable());
        }
        
        public static IObservable<T> OrEither<L, T>(this IObservable<T> source, Func<Either<L,T>> either) where L: Exception
        {
            return source.Catch((Exception _) => either().ToFailingObservable());
        }
        
        public static IObservable<O> SelectEither<I, L, O>(this IObservable<I> source, Func<I,Either<L,O>> map) where L: Exception
        {
            return source.SelectMany(i => map(i).ToFailingObservable());
        }

        public static IObservable<T> Either<T>(this IObservable<T> source, Action<Exception> onError)
        {
            // Handles one error: onError runs and source is subscribed again, but an error from
            // that new subscription is not caught here.
            return source.Catch((Exception exception) =>
            {
                onError(exception);
                return source;
            });
        }
    }
}
