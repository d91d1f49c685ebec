/*
 * Collection of IdFilter entries, each created with this filter's SortOptions. Each AddValue call
 * builds one entry.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ALTEVEL.Domain.QueryableFilter.FieldTypeFilters
{
    public class IdsFilter : NonNumericFilterBase
    {
        public IdsFilter(SortOptions sortOptions) : base(sortOptions)
        {
            Filters = new List<IdFilter>();
        }

        public List<IdFilter> Filters { get; }

        public void AddValue(string value, IdFilter.FilterMatchType matchType = IdFilter.FilterMatchType.Equals, bool isOrConditional = false, bool setIfNull = true)
        {
            IdFilter newFilter = new IdFilter(_sortOptions);
            newFilter.SetValue(value, matchType, isOrConditional, setIfNull);
            // An entry is dropped only when null input arrives with setIfNull false. With the
            // default, null and unparsable input are kept as entries holding null.
            if (newFilter.IsValueSet)
                Filters.Add(newFilter);
        }

        public void AddValue(long? value, IdFilter.FilterMatchType matchType = IdFilter.FilterMatchType.Equals, bool isOrConditional = false, bool setIfNull = true)
        {
            IdFilter newFilter = new IdFilter(_sortOptions);
            newFilter.SetValue(value, matchType, isOrConditional, setIfNull);
            if (newFilter.IsValueSet)
                Filters.Add(newFilter);
        }

        [JsonIgnore]
        public override bool IsValueSet => Filters.Any();
    }
}
