using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ALTEVEL.Domain.QueryableFilter.FieldTypeFilters
{
    public class StringFilter : BaseFieldTypeFilter
    {
        private string _value;

        public StringFilter(SortOptions sortOptions) : base(sortOptions)
        {
            _value = null;
            MatchType = FilterMatchType.NotSet;
        }

        /// <summary>
        /// An empty value is accepted only for IsNull or IsNotNull; any other match with null or ""
        /// clears the filter.
        /// </summary>
        public void SetValue(string value, FilterMatchType matchType, bool isOrConditional = false)
        {
            if (string.IsNullOrEmpty(value) && matchType != FilterMatchType.IsNotNull && matchType != FilterMatchType.IsNull)
            {
                SetNullValue();
            }
            else
            {
                _value = value;
                IsValueSet = true;
                MatchType = matchType;
                IsOrConditional = isOrConditional;
            }
        }

        public string Value
        {
            get { return IsValueSet ? _value : null; }
            set
            {
                // Unlike SetValue, an empty assignment always clears the filter, whatever
                // MatchType is set.
                if (string.IsNullOrEmpty(value))
                {
                    SetNullValue();
                }
                else
                {
                    _value = value;
                    IsValueSet = true;
                    // A bare value defaults an unset match to Contains, unlike the numeric
                    // filters, which default to Equals.
                    MatchType = MatchType == FilterMatchType.NotSet ? FilterMatchType.Contains : MatchType;
                }
            }
        }
        
        private void SetNullValue()
        {
            IsValueSet = false;
            IsOrConditional = false;
            _value = null;
            MatchType = FilterMatchType.NotSet;
        }

        [JsonConverter(typeof(StringEnumConverter))]
        public FilterMatchType MatchType { get; set; }

        /// <summary>
        /// The explicit numbers are fixed per member; keep them stable if the numbers are stored or
        /// sent.
        /// </summary>
        public enum FilterMatchType
        {
            /// <summary>
            /// Where Value matches the beginning of DB value
            /// </summary>
            BeginsWith = 0,
            /// <summary>
            /// Where Value matches the DB value
            /// </summary>
            Contains = 1,
            /// <summary>
            /// Where Value does not match the DB value
            /// </summary>
            DoesNotContain = 2,
            /// <summary>
            /// Where Value matches the end of DB value
            /// </summary>
            EndsWith = 3,
            /// <summary>
            /// Matches results where DB value equals Value
            /// </summary>
            Equals = 4,
            /// <summary>
            /// Matches results where value is not Value
            /// </summary>
            DoesNotEqual = 5,
            /// <summary>
            /// Don't include field in filter
            /// </summary>
            NotSet = 6,
            /// <summary>
            /// Show results where DB value is null
            /// </summary>
            IsNull = 7,
            /// <summary>
            /// Show results where DB value is not null
            /// </summary>
            IsNotNull = 8
        }
    }
}
