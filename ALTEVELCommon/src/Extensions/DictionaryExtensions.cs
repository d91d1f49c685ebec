/*
 * Looks up a key without throwing: a null dictionary, a null key or a missing key each give
 * default(TValue), such as 0 for int values.
 */
using System.Collections.Generic;

namespace ALTEVEL.Common.Extensions
{
    public static class DictionaryExtensions
    {
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            if (dictionary == null || key == null)
            {
                return default(TValue);
            }

            TValue value;
            return dictionary.TryGetValue(key, out value) ? value : default(TValue);
        }
    }
}
