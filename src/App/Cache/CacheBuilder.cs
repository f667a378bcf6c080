/*
 * Fluent builder that holds cache settings and copies them into a new Cache<T> in GetCache. Each
 * setter returns the builder, so calls can be chained. Without setters the defaults are a folder
 * named cache, a random GUID region, a two-day clean interval, no logger, and JSON settings that
 * ignore reference loops and replace objects when reading.
 */
using Newtonsoft.Json;
using Serilog;
using System;

namespace Plugin.App.Cache
{
    public class CacheBuilder
    {
        private string _folderPath;
        private string _regionName;
        private TimeSpan _cleanInterval;
        private ILogger _logger;
        private JsonSerializerSettings _jsonSerializerSettings;

        public CacheBuilder()
        {
            _folderPath = "cache"; 
            // A new GUID for each builder means two builders left at this default never share a
            // region, even in the same folder.
            _regionName = Guid.NewGuid().ToString();
            _cleanInterval = TimeSpan.FromDays(2);
            // Ignore skips a property that points back to an object already being written instead
            // of throwing. Replace makes reading build fresh collections instead of adding to ones
            // the constructor created.
            _jsonSerializerSettings = new JsonSerializerSettings 
            { 
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                ObjectCreationHandling = ObjectCreationHandling.Replace
            };
        }

        public CacheBuilder SetFolderPath(string folderPath)
        {
            _folderPath = folderPath;
            return this;
        }

        public CacheBuilder SetRegionName(string regionName)
        {
            _regionName = regionName;
            return this;
        }

        public CacheBuilder SetCleanInterval(TimeSpan cleanInterval)
        {
            _cleanInterval = cleanInterval;
            return this;
        }

        public CacheBuilder SetLogger(ILogger logger)
        {
            _logger = logger;
            return this;
        }

        public CacheBuilder SetJsonSerializerSettings(JsonSerializerSettings jsonSerializerSettings)
        {
            _jsonSerializerSettings = jsonSerializerSettings;
            return this;
        }

        /// <summary>
        /// Each call gives a new Cache. Caches from one builder share folder, region and interval,
        /// and hold the same settings object by reference.
        /// </summary>
        public ICache<T> GetCache<T>() where T : class 
            => new Cache<T>
            {
                FolderPath = _folderPath,
                RegionName = _regionName,
                CleanInterval = _cleanInterval,
                JsonSerializerSettings = _jsonSerializerSettings,
                Logger = _logger
            };
    }
}
