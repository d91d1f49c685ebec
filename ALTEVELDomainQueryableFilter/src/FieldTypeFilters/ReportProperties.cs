/*
 * Report settings common to all fields: the header text for a report column.
 */
namespace ALTEVEL.Domain.QueryableFilter.FieldTypeFilters
{
    public class ReportProperties
    {
        public string FieldHeader { get; set; }
    }
}
