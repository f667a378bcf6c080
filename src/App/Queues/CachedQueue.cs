using System;
using System.Linq;
using Plugin.App.Cache;

namespace Plugin.App.Queues
{
    /// <summary>
    /// Each item is cached under the ticks of its Enqueue, so the smallest key is the head, also
    /// after a restart.
    /// </summary>
    public class CachedQueue<T> : ICachedQueue<T> where T : class
    {
        private readonly ICache<T> _cache;
        private long _lastTicks;

        public CachedQueue(ICache<T> cache)
        {
            _cache = cache;
        }

        private string HeadKey => _cache.GetKeys().OrderBy(long.Parse).FirstOrDefault();

        public bool Contains(Func<T, bool> func) => _cache.Contains(func);

        public T Dequeue()
        {
            var key = HeadKey;
            if (key == null)
            {
                return null;
            }

            var item = _cache.Get(key);
            _cache.Remove(key);
            return item;
        }

        public void Enqueue(T item)
        {
            // Items enqueued within the same tick still get growing keys.
            _lastTicks = Math.Max(DateTime.UtcNow.Ticks, _lastTicks + 1);
            _cache.Set(_lastTicks.ToString(), item);
        }

        public T Peek() => HeadKey is string key ? _cache.Get(key) : null;
    }
}
