/*
 * Optional byte filter with a match type that is written to JSON by name. Any call to SetValue
 * marks it set even when the value is null, so a null can be paired with IsNull or IsNotNull.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ALTEVEL.Domain.QueryableFilter.FieldTypeFilters
{
    public class ByteFilter : BaseFieldTypeFilter
    {
        #region Private Fields
        
        private byte? _value;

        #endregion Private Fields

        public ByteFilter(SortOptions sortOptions) : base(sortOptions)
        {
        }

        public void SetValue(string value, FilterMatchType matchType = FilterMatchType.Equals,
            bool isOrConditional = false)
        {
            // Text that is not a byte, such as "abc" or "256", becomes null. The overload below
            // still records null as a set value.
            if (byte.TryParse(value, out var valueAsByte))
            {
                SetValue(valueAsByte, matchType, isOrConditional);
            }
            else
                SetValue((byte?)null, matchType, isOrConditional);
        }

        public void SetValue(byte? value, FilterMatchType matchType = FilterMatchType.Equals, bool isOrConditional = false)
        {
            // IsValueSet becomes true whatever the value. BytesFilter.AddValue therefore keeps
            // every entry, including null ones from unparsable text.
            _value = value;
            IsValueSet = true;
            MatchType = matchType;
            IsOrConditional = isOrConditional;
        }

        public byte? Value
        {
            // Before any value is assigned this returns null, the same as a stored null.
            get => IsValueSet ? _value : null;
            set
            {
                _value = value;
                IsValueSet = true;
            }
        }

        [JsonConverter(typeof(StringEnumConverter))]
        public FilterMatchType MatchType { get; set; }

        /// <summary>
        /// The constructor leaves MatchType at its default of 0, Equals, and SetValue also defaults
        /// to Equals. NotSet is never chosen automatically.
        /// </summary>
        public enum FilterMatchType
        {
            /// <summary>
            /// Matches results with Value
            /// </summary>
            Equals = 0,

            /// <summary>
            /// Matches results where value is not Value
            /// </summary>
            DoesNotEqual = 1,

            /// <summary>
            /// Don't include field in filter
            /// </summary>
            NotSet = 2,

            /// <summary>
            /// Filter for null DB values
            /// </summary>
            IsNull = 3,

            /// <summary>
            /// Filter for non-null DB values
            /// </summary>
            IsNotNull = 4
        }
    }
}
