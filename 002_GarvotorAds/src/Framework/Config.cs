/*
 * Holds the configured mediators and placements; with no parameterless constructor, Json.NET
 * builds it by matching JSON property names to constructor parameters.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Garvotor.Ads.Framework {
    public class Config {
        public IEnumerable<Mediator> Mediators { get; private set; }
        public IEnumerable<Placement> Placements { get; private set; }

        public Config(IEnumerable<Placement> placements, IEnumerable<Mediator> mediators) {
            Placements = placements;
            Mediators = mediators;
        }
    }
}
