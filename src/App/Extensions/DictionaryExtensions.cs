/*
 * Filters a string dictionary down to entries whose key and value both hold text.
 */
using System.Collections.Generic;
using System.Linq;

namespace Plugin.App.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Example: {"a":"x","b":" ","":"y"} gives {"a":"x"}. The result is a new dictionary and
        /// the input is left as is.
        /// </summary>
        public static IDictionary<string, string> GetWithoutNull(this IDictionary<string, string> value) 
            => value
                .Where(item => !string.IsNullOrWhiteSpace(item.Key))
                .Where(item => !string.IsNullOrWhiteSpace(item.Value))
                .ToDictionary(item => item.Key, i => i.Value);
    }
}
