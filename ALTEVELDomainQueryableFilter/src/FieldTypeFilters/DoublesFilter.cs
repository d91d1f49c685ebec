/*
 * Collection of DoubleFilter entries, each created with this filter's SortOptions. Each AddValue
 * builds one entry, and only entries that end up holding a number are kept.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace ALTEVEL.Domain.QueryableFilter.FieldTypeFilters
{
    public class DoublesFilter : NumberFilterBase
    {
        public DoublesFilter(SortOptions sortOptions) : base(sortOptions)
        {
            Filters = new List<DoubleFilter>();
        }

        public List<DoubleFilter> Filters { get; }

        public void AddValue(string value, FilterMatchType matchType, bool isOrConditional = false)
        {
            DoubleFilter newFilter = new DoubleFilter(_sortOptions);
            newFilter.SetValue(value, matchType, isOrConditional);
            // Null or unparsable input clears the new DoubleFilter, so it fails this check and is
            // discarded.
            if (newFilter.IsValueSet)
                Filters.Add(newFilter);
        }

        public void AddValue(double? value, FilterMatchType matchType, bool isOrConditional = false)
        {
            DoubleFilter newFilter = new DoubleFilter(_sortOptions);
            newFilter.SetValue(value, matchType, isOrConditional);
            if (newFilter.IsValueSet)
                Filters.Add(newFilter);
        }

        [JsonIgnore]
        public override bool IsValueSet => Filters.Any();
    }
}
