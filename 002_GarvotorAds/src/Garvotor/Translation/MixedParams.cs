using Garvotor.Collections;
using System;

namespace Garvotor.Translation
{
    /// <summary>
    /// Replacements of both kinds for one text: {0} ones by position and {name} ones by name.
    /// </summary>
    public class MixedParams
    {
        public MixedParams(Object[] byPosition, Map<String, Object> byName)
        {
            ByPosition = byPosition;
            ByName = byName;
        }

        public Object[] ByPosition { get; }

        public Map<String, Object> ByName { get; }
    }
}
