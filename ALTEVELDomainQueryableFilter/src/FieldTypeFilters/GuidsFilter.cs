/*
 * Collection of GuidFilter entries, each created with this filter's SortOptions. Each AddValue
 * builds one entry and keeps it only if it holds a Guid, and the collection is set once any entry
 * exists.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ALTEVEL.Domain.QueryableFilter.FieldTypeFilters
{
    public class GuidsFilter : NonNumericFilterBase
    {
        public GuidsFilter(SortOptions sortOptions) : base(sortOptions)
        {
            Filters = new List<GuidFilter>();
        }

        public List<GuidFilter> Filters { get; }

        public void AddValue(string value, bool isOrConditional = false, bool doesNotEqual = false)
        {
            GuidFilter newFilter = new GuidFilter(_sortOptions);
            newFilter.SetValue(value, isOrConditional, doesNotEqual);
            // A null value or unparsable text clears the new GuidFilter, so such input adds
            // nothing to the list.
            if (newFilter.IsValueSet)
                Filters.Add(newFilter);
        }

        public void AddValue(Guid? value, bool isOrConditional = false, bool doesNotEqual = false)
        {
            GuidFilter newFilter = new GuidFilter(_sortOptions);
            newFilter.SetValue(value, isOrConditional, doesNotEqual);
            if (newFilter.IsValueSet)
                Filters.Add(newFilter);
        }

        [JsonIgnore]
        public override bool IsValueSet => Filters.Any();
    }
}
