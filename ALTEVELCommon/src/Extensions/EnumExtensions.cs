/*
 * Turns an enum value into its name through the cached int-to-name map from EnumHelpers, looked up
 * by Convert.ToInt32 of the value. GetName throws KeyNotFoundException for an undefined value such
 * as (Color)99, while GetNameOrDefault returns defaultValue instead.
 */
using System;
using ALTEVEL.Common.Helpers;

namespace ALTEVEL.Common.Extensions
{
    public static class EnumExtensions
    {
        public static string GetName<T>(this T value)
            where T : struct, IConvertible
        {
            var names = EnumHelpers.GetNamedValues<T>();
            return names[Convert.ToInt32(value)];
        }

        public static string GetNameOrDefault<T>(this T value, string defaultValue = null)
            where T : struct, IConvertible
        {
            var names = EnumHelpers.GetNamedValues<T>();

            string result;
            return names.TryGetValue(Convert.ToInt32(value), out result) ? result : defaultValue;
        }
    }
}
