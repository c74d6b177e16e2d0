/*
 * Provides fluent matching on a value's runtime type or on its equality to given values. MatchType
 * and MatchValue start a matcher that holds the input and a default result. Each To call tests its
 * case and, on a match, either replaces the result or runs an action, then returns the same
 * matcher for the next case. Every case is tested with no short circuit, so when several cases
 * match, the last one's result stands. The Do variants use Unit as the result, for chains that
 * only run actions.
 */
using System;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Seagulls.Generic
{
    public static class Match
    {
        public static Maybe<T> TypeTo<T>(object value)
        {
            // A null value fails the is test and yields Nothing.
            return value is T ? ((T)value).ToMaybe() : Maybe<T>.Nothing;
        }

        public static TypeMatcher<TI, TO> MatchType<TI, TO>(this TI value, TO defaultValue)
        {
            return new TypeMatcher<TI, TO>(value, defaultValue);
        }

        public static TypeMatcher<T, Unit> MatchTypeDo<T>(this T value)
        {
            return new TypeMatcher<T, Unit>(value, Unit.Default);
        }

        public static ValueMatcher<TI, TO> MatchValue<TI, TO>(this TI value, TO defaultValue)
        {
            return new ValueMatcher<TI, TO>(value, defaultValue);
        }

        public static ValueMatcher<T, Unit> MatchValueDo<T>(this T value)
        {
            return new ValueMatcher<T, Unit>(value, Unit.Default);
        }
    }

    public class TypeMatcher<TI, TO>
    {
        private readonly TI input;
        private TO output;

        public TypeMatcher(TI input, TO defaultOutput)
        {
            this.input = input;
            output = defaultOutput;
        }

        public TypeMatcher<TI, TO> To<M>(Func<M, TO> map) where M : TI
        {
            if (input is M)
                output = map((M) input);

            return this;
        }

        public TypeMatcher<TI, TO> To<M>(Action<M> act) where M : TI
        {
            if (input is M)
                act((M) input);

            return this;
        }
    }

    public class ValueMatcher<TI, TO>
    {
        private readonly TI input;
        private TO output;

        public ValueMatcher(TI input, TO defaultOutput)
        {
            this.input = input;
            output = defaultOutput;
        }

        /// <summary>
        /// Returns the default unless some To case matched.
        /// </summary>
        public TO Map()
        {
            return output;
        }

        public ValueMatcher<TI, TO> To(TI matchTo, Func<TO> map)
        {
            // Equality uses input.Equals, so a null reference input throws NullReferenceException.
            if (input.Equals(matchTo))
                output = map();

            return this;
        }

        public ValueMatcher<TI, TO> To(TI matchTo, Action act)
        {
            if (input.Equals(matchTo))
                act();

            return this;
        }
    }
}
