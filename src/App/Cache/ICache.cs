using System;
using System.Collections.Generic;

namespace Plugin.App.Cache
{
    /// <summary>
    /// Key operations act only within RegionName; values are reference types, and a missing key
    /// yields null.
    /// </summary>
    public interface ICache<TValue> where TValue : class
    {
        /// <summary>
        /// In Cache this is both the expiry of each Set and the FileCache clean interval.
        /// </summary>
        TimeSpan CleanInterval { get; }

        string FolderPath { get; }

        string RegionName { get; }

        /// <summary>
        /// Clears all caches in the current instance of the regionName.
        /// </summary>
        void Clear();

        /// <summary>
        /// Check item in cache storage
        /// </summary>
        /// <returns>True if an property was found.</returns>
        bool Contains(Func<TValue, bool> func);

        /// <summary>
        /// Check item in cache storage
        /// </summary>
        /// <returns>True if an key was found.</returns>
        bool Contains(string key);

        /// <summary>
        /// Returns the value for the key from cache
        /// </summary>
        TValue Get(string key);

        /// <summary>
        /// Return Collection with all cache
        /// </summary>
        IDictionary<string, TValue> GetAll();

        /// <summary>
        /// Returns all keys of the region
        /// </summary>
        IEnumerable<string> GetKeys();

        /// <summary>
        /// Removes the element from the cache using the key.
        /// </summary>
        /// <param name="key">The key used to reference the entry</param>
        void Remove(string key);

        /// <summary>
        /// Stores the value in the cache under the key.
        /// </summary>
        void Set(string key, TValue value);
    }
}
