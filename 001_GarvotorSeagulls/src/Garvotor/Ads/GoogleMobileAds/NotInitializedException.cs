/*
 * Bare Exception subclass; its two constructors only hand a message, and optionally a wrapped
 * inner cause, to Exception.
 */
using System;

namespace Garvotor.Ads.GoogleMobileAds
{
    public class NotInitializedException : Exception
    {
        public NotInitializedException(string msg) : base(msg)
        {
        }

        public NotInitializedException(string msg, Exception cause) : base(msg, cause)
        {
        }
    }
}
