/*
 * Returns a one-unit observable only on the first call. The flag flips when the method is called,
 * not on subscription, so every later call gets an empty observable.
 */
using System;
using UniRx;

namespace Garvotor.Seagulls.Generic
{
    public static class UnityEvents
    {
        private static bool started = false;

        public static IObservable<Unit> OnceApplicationStart()
        {
            if (started)
                return Observable.Empty<Unit>();
            started = true;
            return Observable.ReturnUnit();
        }
    }
}
