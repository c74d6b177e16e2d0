/*
 * Subscribes a handler to an observable, either taking each value or ignoring it.
 */
using System;

namespace Garvotor.Seagulls.Game.Delivery
{
    public interface Subscriber
    {
        void Subscribe<T>(Action<T> subscriber, IObservable<T> to);
        void Subscribe<T>(Action subscriber, IObservable<T> to);
    }
}
