/*
 * For each enum type, builds once and then caches a map from each value's int form to its name,
 * held in a lazily created ConcurrentDictionary that all threads share. Distinct drops repeated
 * values, so aliases sharing one number do not make ToDictionary throw, and GetEnumName picks one
 * of their names. A non-enum T is rejected with ArgumentException.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace ALTEVEL.Common.Helpers
{
    public static class EnumHelpers
    {
        private static readonly Lazy<ConcurrentDictionary<Type, Dictionary<int, string>>> Cache =
            new Lazy<ConcurrentDictionary<Type, Dictionary<int, string>>>(() => new ConcurrentDictionary<Type, Dictionary<int, string>>());

        public static Dictionary<int, string> GetNamedValues<T>()
            where T : struct, IConvertible
        {
            var type = typeof(T);
            if (!type.IsEnum)
            {
                throw new ArgumentException("T must be an enumerated type.");
            }

            return Cache.Value.GetOrAdd(type, enumType =>
                enumType.GetEnumValues()
                    .Cast<object>()
                    .Distinct()
                    .ToDictionary(key => Convert.ToInt32(key), val => enumType.GetEnumName(val)));
        }
    }
}
