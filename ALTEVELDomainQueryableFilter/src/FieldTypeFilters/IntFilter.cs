/*
 * Optional int filter with a numeric comparison type. NotSet marks the "no value" state, and
 * clearing the value also resets the match type and the OR flag.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ALTEVEL.Domain.QueryableFilter.FieldTypeFilters
{
    public class IntFilter : NumberFilterBase
    {
        private int? _value;

        public IntFilter(SortOptions sortOptions) : base(sortOptions)
        {
            // Starts at NotSet so that an untouched filter reports no comparison.
            MatchType = FilterMatchType.NotSet;
        }

        public void SetValue(string value, FilterMatchType matchType, bool isOrConditional = false)
        {
            // int.TryParse rejects text outside the int range, such as "3000000000", which then
            // clears the filter.
            if (int.TryParse(value, out var valueAsInt))
            {
                SetValue(valueAsInt, matchType, isOrConditional);
            }
            else
                SetValue((int?)null, matchType, isOrConditional);
        }

        public void SetValue(int? value, FilterMatchType matchType, bool isOrConditional = false)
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

        public int? Value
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
                    // example, a new filter given 5 compares with Equals, while one set earlier to
                    // IsLessThan keeps it.
                    MatchType = MatchType == FilterMatchType.NotSet ? FilterMatchType.Equals : MatchType;
                }
            }
        }

        private void SetNullValue()
        {
            _value = null;
            // Keeps MatchType at NotSet whenever no value is held.
            MatchType = FilterMatchType.NotSet;
            IsValueSet = false;
            IsOrConditional = false;
        }

        [JsonConverter(typeof(StringEnumConverter))]
        public FilterMatchType MatchType { get; set; }
    }
}
