/*
 * Keeps one static set of switched-on features, starting with Production and LocalConfiguration.
 * Callers run or pick code depending on whether a feature is in that set.
 */
using System;
using System.Collections.Generic;

namespace Garvotor.Seagulls.Game.Core.Infrastructure {
	public static class FeatureToggles {
		private static readonly HashSet<Features> ToggledFeatures = new HashSet<Features>
		{
			Features.Production,
			Features.LocalConfiguration
		};

		public static void TurnOn(Features feature) {
			ToggledFeatures.Add(feature);
		}

		public static void TurnOff(Features feature) {
			if (ToggledFeatures.Contains(feature)) {
				ToggledFeatures.Remove(feature);
			}
		}

		public static void Choose(Features feature, Action featureOn) {
			if (IsActive(feature)) {
				featureOn();
			}
		}

		public static void Choose(Features feature, Action featureOn, Action featureOff) {
			if (IsActive(feature)) {
				featureOn();
			}
			else {
				featureOff();
			}
		}

		/// <summary>
		/// The caller evaluates both values before the check; the Func overload below runs only the
		/// chosen delegate.
		/// </summary>
		public static T Choose<T>(Features feature, T featureOn, T featureOff) {
			return IsActive(feature) ? featureOn : featureOff;
		}

		public static T Choose<T>(Features feature, Func<T> featureOn, Func<T> featureOff) {
			return Choose<Func<T>>(feature, featureOn, featureOff)();
		}

		public static bool IsActive(Features feature) {
			return ToggledFeatures.Contains(feature);
		}
	}
}
