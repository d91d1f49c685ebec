/*
 * Converts a string to a requested type T. TryConvertFromString wraps ConvertFromString and turns
 * any exception into false, leaving value at default(T). Nullable targets give null for null input
 * and otherwise convert to their underlying type. Enums accept only defined numbers or names, bool
 * goes through ToBool, Guid goes through Guid.Parse, and all other types go through
 * Convert.ChangeType.
 */
using System;
using System.Linq;
using ALTEVEL.Common.Extensions;

namespace ALTEVEL.Common
{
    public static class TypeConverter
    {
        public static bool TryConvertFromString<T>(string valueToConvert, out T value)
        {
            value = default(T);
            try
            {
                value = ConvertFromString<T>(valueToConvert);
                return true;
            }
            catch
            {
                // ignored
            }

            return false;
        }

        public static T ConvertFromString<T>(string valueToConvert)
        {
            var type = typeof(T);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                // Copy from
                // http://stackoverflow.com/questions/3883572/how-reflection-can-be-used-to-convert-string-to-nullable-too
                if (valueToConvert == null)
                {
                    return default(T);
                }

                // Nullable type.
                type = Nullable.GetUnderlyingType(type);
            }

            if (type.IsEnum)
            {
                // The type is enum.
                // Numeric values and names are accepted only when they are defined in the enum.
                bool isDefined;
                long numericValue;
                if (long.TryParse(valueToConvert, out numericValue))
                {
                    // Enum.IsDefined needs the exact underlying type, so "2" for an int-based enum
                    // becomes int 2; "300" for a byte-based enum throws OverflowException here.
                    var underlyingValue = Convert.ChangeType(valueToConvert, Enum.GetUnderlyingType(type));
                    isDefined = Enum.IsDefined(type, underlyingValue);
                }
                else
                {
                    // Names are compared ignoring case, matching the ignoreCase flag passed to
                    // Enum.Parse below, so "red" is accepted for a member named Red.
                    isDefined = (from object item in Enum.GetValues(type) select item.ToString()).Any(x => string.Equals(valueToConvert, x, StringComparison.OrdinalIgnoreCase));
                }

                if (isDefined)
                {
                    return (T)Enum.Parse(type, valueToConvert, true);
                }

                throw new Exception("Invalid cast");
            }

            // convert from value
            object convertedValue = null;
            if (type == typeof(bool))
            {
                // Any string other than true, t, yes or y, in any case and including null, becomes
                // false instead of failing.
                convertedValue = valueToConvert.ToBool();
            }
            else if (type == typeof(Guid))
            {
                convertedValue = Guid.Parse(valueToConvert);
            }

            // Bool and Guid values are already typed and pass through unchanged; other types parse
            // the raw string with the current culture, and a null string for a non-nullable value
            // type throws.
            return (T)Convert.ChangeType(convertedValue ?? valueToConvert, type);
        }
    }
}
