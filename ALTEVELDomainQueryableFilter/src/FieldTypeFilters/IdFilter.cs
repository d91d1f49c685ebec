/*
 * Optional long id filter with a match type written to JSON by name. A null value is stored as
 * set, so it can be paired with IsNull or IsNotNull, unless the caller passes setIfNull as false.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using System;

namespace ALTEVEL.Domain.QueryableFilter.FieldTypeFilters
{
    public class IdFilter : BaseFieldTypeFilter
    {
        private long? _value;

        public IdFilter(SortOptions sortOptions) : base(sortOptions)
        {
        }

        public void SetValue(string value, FilterMatchType matchType = FilterMatchType.Equals, bool isOrConditional = false, bool setIfNull = true)
        {
            // Text that is not a valid 64-bit integer, such as "abc" or a number above
            // long.MaxValue, becomes null and then follows the setIfNull rule.
            if (Int64.TryParse(value, out var valueAsInt64))
            {
                SetValue(valueAsInt64, matchType, isOrConditional, setIfNull);
            }
            else
                SetValue((long?)null, matchType, isOrConditional, setIfNull);
        }

        public void SetValue(long? value, FilterMatchType matchType = FilterMatchType.Equals, bool isOrConditional = false, bool setIfNull = true)
        {
            // With setIfNull false, a null leaves the filter exactly as before, including any
            // earlier value and match type. With the default of true, null is stored and the
            // filter is marked set.
            if (!value.HasValue && !setIfNull)
            {
                return;
            }
            _value = value;
            IsValueSet = true;
            MatchType = matchType;
            IsOrConditional = isOrConditional;
        }

        public long? Value
        {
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
        /// The constructor sets nothing, so a new filter's MatchType is 0, Equals.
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
            /// Filter for null DB values
            /// </summary>
            IsNull = 2,

            /// <summary>
            /// Filter for non-null DB values
            /// </summary>
            IsNotNull = 3
        }
    }
}
