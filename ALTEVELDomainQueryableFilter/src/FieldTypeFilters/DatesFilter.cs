/*
 * List of single-date filters built through AddValue. Null dates are dropped, and the collection
 * counts as set once it holds any entry.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ALTEVEL.Domain.QueryableFilter.FieldTypeFilters
{
    public class DatesFilter : NonNumericFilterBase
    {
        private List<DateFilter> _filters;

        public DatesFilter(SortOptions sortOptions) : base(sortOptions)
        {
            _filters = new List<DateFilter>();
        }

        /// <summary>
        /// Recreates the list when _filters is null, so Filters never returns null.
        /// </summary>
        public List<DateFilter> Filters { get { return _filters ?? (_filters = new List<DateFilter>()); } }

        public void AddValue(DateTime? value, bool isOrConditional = false)
        {
            DateFilter newFilter = new DateFilter(_sortOptions);
            newFilter.SetValue(value, isOrConditional);
            if (newFilter.IsValueSet)
                this.Filters.Add(newFilter);
        }

        [JsonIgnore]
        public override bool IsValueSet => Filters.Any();
    }
}
