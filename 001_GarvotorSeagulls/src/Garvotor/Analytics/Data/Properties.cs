using System.Collections.Generic;

namespace Garvotor.Analytics.Data
{
    public class Properties
    {
        public Properties(Dictionary<string, object> data)
        {
            Data = data;
        }

        /// <summary>
        /// The dictionary the properties were made with, not a copy.
        /// </summary>
        public IDictionary<string, object> Data { get; }

        public object this[string key] => Data[key];
    }
}
