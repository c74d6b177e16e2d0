/*
 * Reported through the error stream when the ads configuration is missing or inconsistent.
 */
using System;

namespace Garvotor.Ads.Framework {
    public class AdsServiceConfigurationException : Exception {

        public AdsServiceConfigurationException(string msg) : base(msg) {
        }
    }
}
