/*
 * Emitted by AdHandler.Show when the loaded ad reports itself as expired.
 */
using System;

namespace Garvotor.Ads.Framework.Exceptions {
    public class ExpiredAdException : Exception {

        public ExpiredAdException() : base() {
        }
    }
}
