namespace ALTEVEL.Domain.QueryableFilter.FieldTypeFilters
{
    /// <summary>
    /// Numeric columns add Summarize on top of show or hide.
    /// </summary>
    public class NumericReportProperties : ReportProperties
    {
        public NumericReportProperties()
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
            Include,

            /// <summary>
            /// Show as summary column
            /// </summary>
            Summarize
        }

        public ReportFieldMatchType ReportFieldType;
    }
}
