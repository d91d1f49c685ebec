/*
 * Base for non-numeric filters that adds report column settings, which start at DoNotInclude.
 */
namespace ALTEVEL.Domain.QueryableFilter.FieldTypeFilters
{
    public class NonNumericFilterBase : BaseFieldTypeFilter
    {
        private NonNumericReportProperties _reportProperties;

        public NonNumericFilterBase(SortOptions sortOptions) : base(sortOptions)
        {
            _reportProperties = new NonNumericReportProperties();
        }

        public NonNumericReportProperties ReportProperties
        {
            // Both accessors replace null with a new default instance, so ReportProperties never
            // returns null.
            get { return _reportProperties ?? new NonNumericReportProperties(); }
            set { _reportProperties = value ?? new NonNumericReportProperties(); }
        }
    }
}
