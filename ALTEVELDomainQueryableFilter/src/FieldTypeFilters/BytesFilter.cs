/*
 * Collection of ByteFilter entries, each created with this filter's SortOptions. Each AddValue
 * call builds one entry, and the collection counts as set once it holds any entry.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace ALTEVEL.Domain.QueryableFilter.FieldTypeFilters
{
    public class BytesFilter : NonNumericFilterBase
    {
        public BytesFilter(SortOptions sortOptions) : base(sortOptions)
        {
            Filters = new List<ByteFilter>();
        }

        public List<ByteFilter> Filters { get; }

        public void AddValue(string value, ByteFilter.FilterMatchType matchType = ByteFilter.FilterMatchType.Equals, bool isOrConditional = false)
        {
            ByteFilter newFilter = new ByteFilter(_sortOptions);
            newFilter.SetValue(value, matchType, isOrConditional);
            // ByteFilter.SetValue always marks itself set, so this check passes for every entry,
            // including those holding null.
            if (newFilter.IsValueSet)
                Filters.Add(newFilter);
        }

        public void AddValue(byte? value, ByteFilter.FilterMatchType matchType = ByteFilter.FilterMatchType.Equals, bool isOrConditional = false)
        {
            ByteFilter newFilter = new ByteFilter(_sortOptions);
            newFilter.SetValue(value, matchType, isOrConditional);
            if (newFilter.IsValueSet)
                Filters.Add(newFilter);
        }

        [JsonIgnore]
        public override bool IsValueSet => Filters.Any();
    }
}
