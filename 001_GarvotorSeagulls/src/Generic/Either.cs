/*
 * Holds a value that is one of two alternatives, left or right, and lets callers branch on which
 * one it holds through SelectOrElse. EitherBuilder and ToEither wrap a bare value. The operators
 * map and filter only the right side, so a left value passes through a chain unchanged as its
 * final result.
 */
using System;

namespace Garvotor.Seagulls.Generic
{
    public class Either<L, R>
    {
        private readonly R Right;

        private readonly L Left;

        public Either(R right)
        {
            Right = right;
            Left = default(L);
            IsRight = true;
        }

        public Either(L left)
        {
            Left = left;
            Right = default(R);
            IsRight = false;
        }

        private bool IsRight { get; }

        public O SelectOrElse<O>(Func<L, O> lmap, Func<R, O> rmap)
        {
            return !IsRight ? lmap(Left) : rmap(Right);
        }
    }

    public struct EitherBuilder<T>
    {
        private readonly T value;
        
        public EitherBuilder(T value)
        {
            this.value = value;
        }
        
        /// <summary>
        /// The type argument names the other side: WithLeft stores the value as the right
        /// alternative, and WithRight stores it as the left.
        /// </summary>
        public Either<L,T> WithLeft<L>()
        {
            return new Either<L, T>(value);
        }
        
        public Either<T,R> WithRight<R>()
        {
            return new Either<T,R>(value);
        }
    }
    
    public static class EitherOperators
    {
        public static EitherBuilder<T> ToEither<T>(this T value)
        {
            return new EitherBuilder<T>(value);
        }
        
        public static Either<L, RO> Select<L,RI,RO>(this Either<L, RI> input, Func<RI,RO> map)
        {
            return input.SelectOrElse<Either<L,RO>>(left => left.ToEither().WithRight<RO>(), 
                right => map(right).ToEither().WithLeft<L>());
        }
        
        /// <summary>
        /// A right value that fails predicate becomes the left value from leftValue, which is
        /// called only in that case.
        /// </summary>
        public static Either<L, R> Where<L, R>(this Either<L, R> input, Func<R, bool> predicate, Func<L> leftValue)
        {
            return input.SelectOrElse<Either<L,R>>(left => input, 
                right => predicate(right) ? input : leftValue().ToEither().WithRight<R>());
        }
        
        public static Either<L, R> Flatten<L, R>(this Either<L, Either<L, R>> input)
        {
            return input.SelectOrElse(left => left.ToEither().WithRight<R>(), right => right);
        }

        /// <summary>
        /// Chains steps that can each return a left; the first left ends the chain and becomes the
        /// result.
        /// </summary>
        public static Either<L, RO> SelectMany<L, RI, RO>(this Either<L, RI> input, Func<RI, Either<L, RO>> map)
        {
            return input.Select(map).Flatten();
        }
    }
}
