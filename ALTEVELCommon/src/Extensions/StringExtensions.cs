using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ALTEVEL.Common.Extensions
{
    public static class StringExtensions
    {
        public static List<T> SplitToList<T>(this string s, char separator)
            where T : IConvertible
        {
            if (string.IsNullOrEmpty(s))
            {
                return new List<T>();
            }

            try
            {
                // One item that fails to convert makes the whole result empty, not partial.
                return s.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries).Select(x => (T)Convert.ChangeType(x, typeof(T))).ToList();
            }
            catch
            {
                return new List<T>();
            }
        }

        /// <summary>
        /// Converts the specified string to an int. 
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int ToInt32(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return 0;
            }

            int retval;

            // Any text that isn't an int, including overflowing text, gives 0, the same as "0".
            return int.TryParse(value, out retval) ? retval : 0;
        }

        /// <summary>
        /// Converts the string values to boolean. String values 'true', 't', 'y' or 'yes' equate to boolean true, 'false', 'f' or 'no' equate to boolean false.
        /// If s is null or doesn't match any of the above equate to boolean false.
        /// </summary>
        /// <param name="s">The string value to convert to boolean.</param>
        /// <returns></returns>
        public static bool ToBool(this string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return false;
            }

            s = s.ToLower();
            // Anything else, including "1", is false.
            return s == "true" || s == "t" || s == "yes" || s == "y";
        }

        public static bool IsValidClientId(string clientId)
        {
            // Accepts 1 to 50 ASCII letters or digits.
            return !string.IsNullOrEmpty(clientId) && clientId.Length <= 50 && Regex.IsMatch(clientId, "^[a-zA-Z0-9]+$");
        }
    }
}
