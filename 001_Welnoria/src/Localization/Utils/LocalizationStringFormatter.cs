/*
 * Fills named placeholders in a string with values by plain substring replacement.
 */
using System.Collections.Generic;

using System.Linq;

namespace Welnoria.Localization.Utils
{
    public class LocalizationStringFormatter
    {
        public string Str { get; set; }

        public Dictionary<string, object> Parameters { get; set; }

        public LocalizationStringFormatter(string p_str)
        {
            Str = p_str;
            Parameters = new Dictionary<string, object>();
        }

        public void Add(string key, object val)
        {
            // Uses Dictionary.Add, so adding the same key twice throws ArgumentException.
            Parameters.Add(key, val);
        }

        public override string ToString()
        {
            if (Parameters == null || Parameters.Keys.Count == 0)
                return Str;

            // Each key is replaced literally wherever it appears, so "{a} of {b}" with keys
            // "{a}"=1 and "{b}"=3 gives "1 of 3".
            return Parameters.Aggregate(Str, (current, parameter) => current.Replace(parameter.Key, parameter.Value.ToString()));
        }
    }
}
