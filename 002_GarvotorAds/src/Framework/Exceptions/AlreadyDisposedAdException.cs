/*
 * Exception with no message for an ad that was already disposed.
 */
using System;

namespace Garvotor.Ads.Framework.Exceptions {
    public class AlreadyDisposedAdException : Exception {

        public AlreadyDisposedAdException() : base() {
        }
    }
}
