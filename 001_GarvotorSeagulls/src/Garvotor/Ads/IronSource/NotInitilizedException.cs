/*
 * Two exception types that carry only a message: one for requests made before initialization, one
 * for failed ad loads.
 */
using System;

namespace Garvotor.Ads.IronSource
{
   public class NotInitilizedException : Exception
    {
        public NotInitilizedException(string msg) : base(msg) { }
    }

    public class AdRequestFailedException : Exception
    {
        public AdRequestFailedException(string message) : base(message) { }
    }
}
