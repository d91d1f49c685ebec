using ALTEVEL.Domain.QueryableFilter.FieldTypeFilters;

namespace ALTEVEL.Domain.QueryableFilter.Filters.UserFilter
{
    /// <summary>
    /// Holds paged, sortable user criteria. Unlike the work-order subfilters, the name filters
    /// share the caller's SortOptions, not this filter's own Sort.
    /// </summary>
    public class UserFilter : FilterBase
    {
        /// <summary>
        /// Initializes a new instance of the UserFilter class.
        /// </summary>
        public UserFilter(SortOptions sort)
        {
            CheckNulls(sort);
        }

        /// <summary>
        /// Ensures all Filters are populated so that callers need no null checks
        /// </summary>
        public void CheckNulls(SortOptions sort)
        {
            // Only missing filters are created, so running this again keeps values that are
            // already set.
            FirstName = FirstName ?? new StringsFilter(sort);
            LastName = LastName ?? new StringsFilter(sort);
            DepartmentName = DepartmentName ?? new StringsFilter(sort);
            // Matches users by GUID values.
            SubId       = SubId ?? new GuidsFilter(sort);
        }

        public FieldTypeFilters.StringsFilter FirstName { get; set; }
        public FieldTypeFilters.StringsFilter LastName { get; set; }
        public FieldTypeFilters.StringsFilter DepartmentName { get; set; }
        
        public FieldTypeFilters.GuidsFilter SubId { get; set; }
    }
}
