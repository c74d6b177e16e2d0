/*
 * Reported when no provider matches any configured mediator, so no provider gets initialized.
 */
using System;

namespace Garvotor.Ads.Framework.Exceptions {
    public class NoInitializableProvidersException : Exception {

        public NoInitializableProvidersException(): base() {
        }
    }
}
