/*
 * Joins the instance identifier and the cache key with a colon and lowercases the result: "Web1"
 * and "Key.A" give "web1:key.a".
 */
using System;

namespace ALTEVEL.Common.PubSub
{
    public static class CacheUpdatedMessage
    {
        public static string Create(string instanceIdentifier, string cacheKey)
        {
            return $"{instanceIdentifier}:{cacheKey}".ToLower();
        }
    }
}
