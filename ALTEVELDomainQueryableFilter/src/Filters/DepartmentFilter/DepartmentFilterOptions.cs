/*
 * Options for department queries: custom fields are populated by default, while PopulateWOTypes
 * keeps the bool default of false.
 */
namespace ALTEVEL.Domain.QueryableFilter.Filters.DepartmentFilter
{
    public class DepartmentFilterOptions : FilterOptionsBase
    {
        public DepartmentFilterOptions() : base()
        {
            PopulateCustomFields = true;
        }
        
        public bool PopulateCustomFields { get; set; }
        public bool PopulateWOTypes { get; set; }
    }
}
