/*
 * Collection of StringFilter entries, each created with this filter's SortOptions. AddValue keeps
 * an entry only when StringFilter accepted the input.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace ALTEVEL.Domain.QueryableFilter.FieldTypeFilters
{
    public class StringsFilter : NonNumericFilterBase
    {
        public StringsFilter(SortOptions sortOptions) : base(sortOptions)
        {
            Filters = new List<StringFilter>();
        }

        public List<StringFilter> Filters { get; }

        public void AddValue(string value, StringFilter.FilterMatchType matchType, bool isOrConditional = false)
        {
            StringFilter newFilter = new StringFilter(_sortOptions);
            newFilter.SetValue(value, matchType, isOrConditional);
            // Null or empty text is dropped unless the match type is IsNull or IsNotNull, which
            // keep the entry without needing text.
            if (newFilter.IsValueSet)
            {
                Filters.Add(newFilter);
            }
        }

        [JsonIgnore]
        public override bool IsValueSet => Filters.Any();
    }
}
