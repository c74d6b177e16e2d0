/*
 * Emitted by AdHandler.Request while an earlier request is still in flight.
 */
using System;

namespace Garvotor.Ads.Framework.Exceptions {
    public class AlreadyRequestingException : Exception {

        public AlreadyRequestingException() : base() {
        }
    }
}
