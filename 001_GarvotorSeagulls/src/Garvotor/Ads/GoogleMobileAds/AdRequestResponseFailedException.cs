/*
 * Plain Exception subclass with no state of its own: both constructors pass the message, and the
 * optional inner cause, to the base class.
 */
using System;

namespace Garvotor.Ads.GoogleMobileAds
{
    public class AdRequestResponseFailedException : Exception
    {
        public AdRequestResponseFailedException(string msg) : base(msg)
        {
        }

        public AdRequestResponseFailedException(string msg, Exception cause) : base(msg, cause)
        {
        }
    }
}
