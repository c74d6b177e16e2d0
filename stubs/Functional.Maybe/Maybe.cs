// Stand-in for Functional.Maybe: Maybe<T> and the extensions the project calls.
using System;

namespace Functional.Maybe
{
    public struct Maybe<T>
    {
        public static readonly Maybe<T> Nothing = default(Maybe<T>);

        private readonly T value;

        public Maybe(T value)
        {
            this.value = value;
            HasValue = true;
        }

        public bool HasValue { get; }

        public T Value
        {
            get
            {
                if (!HasValue)
                {
                    throw new InvalidOperationException("value is not present");
                }
                return value;
            }
        }
    }

    public static class MaybeConvertions
    {
        /// <summary>null gives Nothing.</summary>
        public static Maybe<T> ToMaybe<T>(this T value) => value == null ? Maybe<T>.Nothing : new Maybe<T>(value);
    }

    public static class MaybeFunctionalWrappers
    {
        public static void Match<T>(this Maybe<T> maybe, Action<T> fn, Action @else)
        {
            if (maybe.HasValue)
            {
                fn(maybe.Value);
            }
            else
            {
                @else();
            }
        }

        public static R SelectOrElse<T, R>(this Maybe<T> maybe, Func<T, R> map, Func<R> @else) =>
            maybe.HasValue ? map(maybe.Value) : @else();

        public static Maybe<T> Do<T>(this Maybe<T> maybe, Action<T> fn)
        {
            if (maybe.HasValue)
            {
                fn(maybe.Value);
            }
            return maybe;
        }
    }
}
