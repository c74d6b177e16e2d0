/*
 * Carries a provider's request error as the inner exception, with an empty message.
 */
using System;

namespace Garvotor.Ads.Framework.Exceptions {
    public class RequestFailedException : Exception {

        public RequestFailedException(Exception innerException) : base(string.Empty, innerException) {
        }
    }
}
