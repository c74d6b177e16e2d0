/*
 * Emitted by AdHandler.Show when no ad has been loaded yet.
 */
using System;

namespace Garvotor.Ads.Framework.Exceptions {
    public class UnavailableAdException : Exception {

        public UnavailableAdException(): base() {
        }
    }
}
