/*
 * Base for numeric filters. It defines the comparison kinds used by the int and double filters and
 * their collections, and adds report settings whose type also offers a Summarize option.
 */
namespace ALTEVEL.Domain.QueryableFilter.FieldTypeFilters
{
    public class NumberFilterBase : BaseFieldTypeFilter
    {
        /// <summary>
        /// NotSet is the match type numeric filters use when no value is stored. The default value
        /// 0 is IsLessThan.
        /// </summary>
        public enum FilterMatchType
        {
            IsLessThan,
            IsLessThanOrEqualTo,
            IsGreaterThan,
            IsGreaterThanOrEqualTo,
            Equals,
            DoesNotEqual,

            /// <summary>
            /// Don't include field in filter
            /// </summary>
            NotSet
        }

        private NumericReportProperties _reportProperties;

        public NumberFilterBase(SortOptions sortOptions) : base(sortOptions)
        {
            _reportProperties = new NumericReportProperties();
        }

        public NumericReportProperties ReportProperties
        {
            // Null is replaced with a new default instance, so ReportProperties never returns
            // null.
            get { return _reportProperties ?? new NumericReportProperties(); }
            set { _reportProperties = value ?? new NumericReportProperties(); }
        }
    }
}
