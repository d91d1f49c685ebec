/*
 * Caches generated values in an IMemoryCache, each wrapped together with its expiration time, and
 * regenerates a value once it is older than the refresh interval. Every operation lowercases the
 * key and locks a per-key object from a concurrent map, so calls for the same key run one at a
 * time. GetOrAddObject returns the current value at once and, when a refresh is due, regenerates
 * it either on a background task or inline. Set and Remove can invoke an optional callback that
 * subclasses supply.
 */
using Microsoft.Extensions.Caching.Memory;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace ALTEVEL.Common.Cache
{
    public class InMemoryRefreshCache : IInMemoryRefreshCache
    {
        /// <summary>
        /// A wrapper's stored expiration is its stamp time plus this duration, and refresh timing
        /// is measured back from that value.
        /// </summary>
        public TimeSpan CacheDuration = TimeSpan.FromMinutes(20);

        private static Task _backgroundTask;
        /// <summary>
        /// With background refresh, a value stamped at minute 0 has expiration minute 20, and it is
        /// refreshed on the first read after minute 20 − 20 + 2 = 2.
        /// </summary>
        public TimeSpan CacheRefresh = TimeSpan.FromMinutes(2);

        /// <summary>
        /// Holds one lock object per lowercased key; entries are never removed.
        /// </summary>
        private readonly ConcurrentDictionary<string, object> _lockMap;
        private IMemoryCache _cache;

        /// <summary>
        /// Called with the lowercased key after Set, and after Remove when notification is
        /// requested; when null, no callback runs.
        /// </summary>
        protected Action<string> _cacheItemRemovedAction;

        public InMemoryRefreshCache()
        {
            _cache = new MemoryCache(new MemoryCacheOptions());
            _lockMap = new ConcurrentDictionary<string, object>();
        }

        public void SetMemoryCache(IMemoryCache cache)
        {
            _cache = cache;
        }

        public void Set(string key, object value)
        {
            // Stores a wrapper under the lowercased key, as GetOrAddObject and Remove read it.
            var cacheKey = GetCacheKey(key);
            lock (GetLockObject(cacheKey))
            {
                _cache.Set(cacheKey, new InMemoryRefreshCacheDataWrapper(value, GetExpiration()));
                _cacheItemRemovedAction?.Invoke(cacheKey);
            }
        }

        public object GetOrAddObject(string key, Func<object> generateValue, bool backgroundTaskRefresh = true)
        {
            var cacheKey = GetCacheKey(key);

            lock (GetLockObject(cacheKey))
            {
                // generateValue runs here only when the key is absent, and this entry gets no
                // cache expiration, so the wrapper's Expiration alone drives refreshes.
                var dataWrapper = _cache.GetOrCreate(cacheKey, i => new InMemoryRefreshCacheDataWrapper(generateValue(), GetExpiration()));

                var refreshTime = backgroundTaskRefresh ? CacheRefresh : CacheDuration;

                // Expiration minus CacheDuration recovers the stamp time. Adding refreshTime gives
                // the due time, so without background refresh the due time is Expiration itself.
                var refreshTimeout = dataWrapper.Expiration - CacheDuration + refreshTime;

                // When Expiration is null, the sum is null and the lifted comparison is false, so
                // no refresh happens.
                if (refreshTimeout != null && (DateTimeOffset)DateTime.UtcNow > refreshTimeout)
                {
                    // Restamping first means that callers who take the lock after this one see a
                    // fresh time and start no second refresh.
                    dataWrapper.Expiration = GetExpiration();

                    //This provides a grace period for threads that are using the old value that are still
                    //working with it. If we deleted it, they could experience null reference exceptions.
                    _cache.Set(cacheKey, dataWrapper);

                    Func<ICacheEntry> action = () => GetCacheEntry(cacheKey, generateValue);

                    if (backgroundTaskRefresh)
                    {
                        // The task is not awaited: this caller gets the old value, and later reads
                        // see the entry written by GetCacheEntry.
                        _backgroundTask = Task.Run(action);
                    }
                    else
                    {
                        // Even an inline refresh returns the old wrapper captured above; the new
                        // value appears from the next call on.
                        action();
                    }
                }

                return dataWrapper.Value;
            }
        }

        public void Remove(string key)
        {
            RemoveByCacheKey(GetCacheKey(key), true);
        }

        protected void RemoveByCacheKey(string cacheKey, bool notify)
        {
            lock (GetLockObject(cacheKey))
            {
                using (var entry = _cache.CreateEntry(cacheKey))
                {
                    // The key is overwritten, not deleted, with an entry that is already past its
                    // absolute expiration and holds a null-valued wrapper. Disposing the entry
                    // commits it.
                    entry.AbsoluteExpiration = DateTime.UtcNow - CacheDuration - TimeSpan.FromHours(1);
                    entry.Value = new InMemoryRefreshCacheDataWrapper(null, DateTime.UtcNow);
                }

                if (notify)
                {
                    _cacheItemRemovedAction?.Invoke(cacheKey);
                }
            }
        }

        private object GetLockObject(string cacheKey)
        {
            return _lockMap.GetOrAdd(cacheKey, x => new object());
        }

        private DateTime GetExpiration()
        {
            return DateTime.UtcNow + CacheDuration;
        }

        private string GetCacheKey(string key)
        {
            // ToLower uses the current culture, so keys that differ only in case share one entry
            // and one lock.
            return key.ToLower();
        }

        private ICacheEntry GetCacheEntry(string key, Func<object> generateValue)
        {
            // The value is generated outside the lock, so a slow generator does not block readers
            // of the key; only the write is locked.
            var newValue = generateValue();
            var newExpiration = GetExpiration();

            lock (GetLockObject(key))
            {
                using (var entry = _cache.CreateEntry(key))
                {
                    entry.AbsoluteExpiration = newExpiration;
                    entry.Value = new InMemoryRefreshCacheDataWrapper(newValue, newExpiration);

                    return entry;
                }
            }
        }
    }

    /// <summary>
    /// Stored as the cache value so that refresh code can change a value's expiration in place.
    /// </summary>
    public class InMemoryRefreshCacheDataWrapper
    {
        public object Value;
        public DateTimeOffset? Expiration;

        public InMemoryRefreshCacheDataWrapper(object data, DateTimeOffset? expiration)
        {
            Value = data;
            Expiration = expiration;
        }
    }
}
