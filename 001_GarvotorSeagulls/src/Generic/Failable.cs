/*
 * Specialises Either with an Exception on the left, giving a result that is either a value or a
 * failure.
 */
using System;

namespace Garvotor.Seagulls.Generic
{
    public class Failable<T> : Either<Exception, T>
    {
        public Failable(T value) : base(value)
        {
            
        }

        public Failable(Exception error) : base(error)
        {
        }
    }

    public static class FailableEx
    {
        public static Failable<T> ToFailable<T>(this T value)
        {
            return new Failable<T>(value);
        }
        
        /// <summary>
        /// T must be given explicitly; error.ToFailable() without it binds to the overload above
        /// and stores the exception as the value.
        /// </summary>
        public static Failable<T> ToFailable<T>(this Exception error)
        {
            return new Failable<T>(error);
        }
    }
}
