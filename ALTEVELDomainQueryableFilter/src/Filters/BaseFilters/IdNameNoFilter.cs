/*
 * Groups id, name and number sub-filters that all share one SortOptions instance. The constructor
 * only stores that instance, and CheckNulls later fills each null sub-filter with a new one.
 */
using ALTEVEL.Domain.QueryableFilter.FieldTypeFilters;

namespace ALTEVEL.Domain.QueryableFilter.Filters.BaseFilters
{
    public class IdNameNoFilter
    {
        /// <summary>
        /// The field is protected so subclasses can pass the same instance to the sub-filters they
        /// add.
        /// </summary>
        protected readonly SortOptions _sortOptions;
        
        public IdNameNoFilter(SortOptions sortOptions)
        {
            _sortOptions = sortOptions;
        }
        public void CheckNulls()
        {
            Ids = Ids ?? new IdsFilter(_sortOptions);
            Name = Name ?? new StringsFilter(_sortOptions);
            No = No ?? new StringsFilter(_sortOptions);
        }
        public IdsFilter Ids { get; set; }
        public StringsFilter Name { get; set; }
        public StringsFilter No { get; set; }
    }
}
