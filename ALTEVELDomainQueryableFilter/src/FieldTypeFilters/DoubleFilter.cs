/*
 * Optional double filter with a numeric comparison type. NotSet marks the "no value" state, and
 * clearing the value also resets the match type and the OR flag.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ALTEVEL.Domain.QueryableFilter.FieldTypeFilters
{
    public class DoubleFilter : NumberFilterBase
    {
        private double? _value;

        public DoubleFilter(SortOptions sortOptions) : base(sortOptions)
        {
            // Starts at NotSet so that an untouched filter reports no comparison.
            MatchType = FilterMatchType.NotSet;
        }

        public void SetValue(string value, FilterMatchType matchType, bool isOrConditional = false)
        {
            // Unparsable text reaches the null path below and clears the whole filter, instead of
            // being stored as a null value.
            if (double.TryParse(value, out var valueAsDouble))
            {
                SetValue(valueAsDouble, matchType, isOrConditional);
            }
            else
                SetValue((double?)null, matchType, isOrConditional);
        }

        public void SetValue(double? value, FilterMatchType matchType, bool isOrConditional = false)
        {
            if (!value.HasValue)
            {
                SetNullValue();
            }
            else
            {
                _value = value;
                MatchType = matchType;
                IsOrConditional = isOrConditional;
                IsValueSet = true;
            }
        }

        public double? Value
        {
            get => IsValueSet ? _value : null;
            set
            {
                if (!value.HasValue)
                {
                    SetNullValue();
                }
                else
                {
                    _value = value;
                    IsValueSet = true;
                    // Assigning Value alone picks Equals only when no comparison was chosen. For
                    // example, a cleared filter given 2.5 compares with Equals, while one
                    // previously set to IsGreaterThan keeps it.
                    MatchType = MatchType == FilterMatchType.NotSet ? FilterMatchType.Equals : MatchType;
                }
            }
        }

        private void SetNullValue()
        {
            _value = null;
            IsValueSet = false;
            IsOrConditional = false;
            // Keeps MatchType at NotSet whenever no value is held.
            MatchType = FilterMatchType.NotSet;
        }

        [JsonConverter(typeof(StringEnumConverter))]
        public FilterMatchType MatchType { get; set; }
    }
}
