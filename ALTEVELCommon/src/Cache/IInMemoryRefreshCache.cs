/*
 * Keyed in-memory cache contract: get or generate a value, set it, or remove it.
 */
using System;

namespace ALTEVEL.Common.Cache
{
    public interface IInMemoryRefreshCache
    {
        object GetOrAddObject(string key, Func<object> generateValue, bool backgroundTaskRefresh = true);

        void Remove(string key);
        void Set(string key, object value);
    }
}
