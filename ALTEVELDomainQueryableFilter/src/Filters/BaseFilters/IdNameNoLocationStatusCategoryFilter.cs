/*
 * Adds a byte-valued LocationStatusCategory filter to the Ids, Name and No filter. Its CheckNulls
 * fills the base fields first, then this one, all from the shared SortOptions.
 */
using ALTEVEL.Domain.QueryableFilter.FieldTypeFilters;

namespace ALTEVEL.Domain.QueryableFilter.Filters.BaseFilters
{
    public class IdNameNoLocationStatusCategoryFilter : IdNameNoFilter
    {
        public IdNameNoLocationStatusCategoryFilter(SortOptions sortOptions) : base(sortOptions)
        {

        }

        public new void CheckNulls()
        {
            base.CheckNulls();
            LocationStatusCategory = LocationStatusCategory ?? new BytesFilter(_sortOptions);
        }
        public BytesFilter LocationStatusCategory { get; set; }
    }
}
