/*
 * Stores values of one class type as JSON strings in a file-backed FileCache, with entries grouped
 * under RegionName inside FolderPath. Set serializes with JsonSerializerSettings and Get and
 * GetAll deserialize with the same settings. Each entry expires CleanInterval after it is written.
 * A new FileCache is built for every call, so calls share nothing but the files on disk. The
 * internal setters are filled in by CacheBuilder.GetCache.
 */
using Newtonsoft.Json;
using Plugin.App.Extensions;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;

namespace Plugin.App.Cache
{
    public class Cache<TValue> : ICache<TValue> where TValue : class
    {
        public string RegionName { get; internal set; }

        public string FolderPath { get; internal set; }

        public TimeSpan CleanInterval { get; internal set; }

        public ILogger Logger { get; internal set; }

        internal JsonSerializerSettings JsonSerializerSettings { get; set; }

        /// <summary>
        /// A new FileCache is built over FolderPath on every access, with false and CleanInterval
        /// passed to its constructor, so no handle is kept between calls.
        /// </summary>
        private FileCache FileCache => new FileCache(FolderPath, false, CleanInterval);

        /// <summary>
        /// This is evaluated at each Set, so with a two-day interval an entry written now expires
        /// two days after this write.
        /// </summary>
        private DateTimeOffset AbsoluteExpiration => DateTimeOffset.Now.Add(CleanInterval);

        public void Clear()
        {
            FileCache.Flush(RegionName);

            Logger?.Information("Cache call '{Method}' \nfrom '{RegionName}'", nameof(Clear), RegionName);
        }

        public void Remove(string key)
        {
            FileCache.Remove(key, RegionName);

            Logger?.Information("Cache call '{Method}' with key '{Key}' \nfrom '{RegionName}'", nameof(Remove), key, RegionName);
        }

        public IEnumerable<string> GetKeys()
        {
            return FileCache.GetKeys(RegionName);
        }

        public IDictionary<string, TValue> GetAll()
        {
            // A stored value that is not a string becomes null through the cast. GetWithoutNull
            // then drops those values and any blank keys or values before each remaining JSON
            // string is deserialized.
            return FileCache
                .GetValues(GetKeys(), RegionName)
                .ToDictionary(kv => kv.Key, kv => kv.Value as string)
                .GetWithoutNull()
                .ToDictionary(i => i.Key, i => JsonConvert.DeserializeObject<TValue>(i.Value, JsonSerializerSettings));
        }

        public TValue Get(string key)
        {
            // A missing entry gives null, and a blank stored string also returns default, which is
            // null for a class.
            var result = FileCache.Get(key, RegionName)?.ToString();

            return string.IsNullOrWhiteSpace(result) 
                ? default 
                : JsonConvert.DeserializeObject<TValue>(result, JsonSerializerSettings);
        }

        public void Set(string key, TValue value)
        {
            // A null value is stored as the JSON text null, which Get turns back into null.
            var json = JsonConvert.SerializeObject(value, JsonSerializerSettings);

            FileCache.Set(key, json, AbsoluteExpiration, RegionName);

            // Logging is skipped when no logger was set. The @ operator makes Serilog log the
            // value's properties rather than its ToString text.
            Logger?.Information("Cache call '{Method}' with key '{Key}' \nvalue: {@Value}\nfrom '{RegionName}'", nameof(Set), key, value, RegionName);
        }

        public bool Contains(string key)
        {
            return FileCache.Contains(key, RegionName);
        }

        public bool Contains(Func<TValue, bool> func)
        {
            // Every entry in the region is loaded and deserialized before the predicate runs, so
            // the cost grows with the region's size. An empty region gives false.
            return GetAll()
                    .Select(item => item.Value)
                    .Any(func);
        }
    }
}
