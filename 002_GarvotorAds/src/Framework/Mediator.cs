/*
 * Configured mediator: an id plus per-platform app ids, which Json.NET fills through the private
 * AppIds dictionary.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Garvotor.Ads.Framework {
    public class Mediator {

        const string AppIdKey = "Android";

        public string Id { get; private set; }

        [JsonProperty]
        Dictionary<string, string> AppIds { get; set; }
        /// <summary>
        /// Reads the Android entry only; a dictionary without that key throws KeyNotFoundException
        /// here.
        /// </summary>
        [JsonIgnore]
        public string AppId { get { return AppIds[AppIdKey]; } }

        public Mediator(string id, Dictionary<string, string> appIds) {
            Id = id;
            AppIds = appIds;
        }
    }
}
