/*
 * Gives a typed GetOrAdd over GetOrAddObject: the cached object is cast to T, and an object of
 * another type yields default(T) instead of an exception.
 */
using System;

namespace ALTEVEL.Common.Cache
{
    public static class InMemoryRefreshCacheExtensions
    {
        public static T GetOrAdd<T>(this IInMemoryRefreshCache inMemoryRefreshCache, string key, Func<T> generateValue,
            bool backgroundTaskRefresh = true)
        {
            var returnValue = inMemoryRefreshCache.GetOrAddObject(key, () => generateValue(), backgroundTaskRefresh);

            T returnT;

            try
            {
                returnT = (T) returnValue;
            }
            catch (InvalidCastException)
            {
                returnT = default(T);
            }

            return returnT;
        }
    }
}
