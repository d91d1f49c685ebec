/*
 * Unpaged work order status filter with name, category id and status id sub-filters, which are
 * created on construction and re-created if null.
 */
using ALTEVEL.Domain.QueryableFilter.FieldTypeFilters;

namespace ALTEVEL.Domain.QueryableFilter.Filters.WorkOrderFilter
{
    public class WOStatusFilter : FilterBaseNoPaging
    {
        /// <summary>
        /// Initializes a new instance of the WOStatusFilter class.
        /// </summary>
        public WOStatusFilter(SortOptions sort)
        {
            // Uses the caller's sort rather than the Sort the base constructor created on this
            // instance.
            CheckNulls(sort);
        }

        public void CheckNulls(SortOptions sort)
        {            
            StatusName = StatusName ?? new StringsFilter(sort);
            StatusCategoryId = StatusCategoryId ?? new IdsFilter(sort);
            WOStatusId = WOStatusId ?? new IdsFilter(sort);
        }

        public bool AnyFilters
        {
            get
            {
                // Refills null sub-filters with this object's Sort, then returns true when any of
                // the three has a value or a sort flag.
                CheckNulls(Sort);
                return StatusName.IsValueSet ||
                    StatusName.SortBy ||
                    StatusCategoryId.IsValueSet ||
                    StatusCategoryId.SortBy ||
                    WOStatusId.IsValueSet ||
                    WOStatusId.SortBy;
            }
        }

        public StringsFilter StatusName { get; set; }
        public IdsFilter StatusCategoryId { get; set; }
        public IdsFilter WOStatusId { get; set; }
    }
}
