namespace ALTEVEL.Domain.QueryableFilter.FieldTypeFilters
{
    /// <summary>
    /// Non-numeric columns can only be shown or hidden, not summarized.
    /// </summary>
    public class NonNumericReportProperties : ReportProperties
    {
        public NonNumericReportProperties()
        {
            ReportFieldType = ReportFieldMatchType.DoNotInclude;
        }

        public enum ReportFieldMatchType
        {
            /// <summary>
            /// Don't show as report column
            /// </summary>
            DoNotInclude, 

            /// <summary>
            /// Show as report column
            /// </summary>
            Include
        }

        public ReportFieldMatchType ReportFieldType;
    }
}
