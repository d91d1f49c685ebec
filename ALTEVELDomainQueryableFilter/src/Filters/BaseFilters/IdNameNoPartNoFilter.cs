/*
 * Extends IdNameNoFilter with a PartNo collection of string filters that share the same
 * SortOptions.
 */
using ALTEVEL.Domain.QueryableFilter.FieldTypeFilters;

namespace ALTEVEL.Domain.QueryableFilter.Filters.BaseFilters
{
    public class IdNameNoPartNoFilter : IdNameNoFilter
    {
        public IdNameNoPartNoFilter(SortOptions sortOptions) : base(sortOptions)
        {
        }

        public StringsFilter PartNo { get; set; }

        /// <summary>
        /// Declared with new, so it runs only when called through this type. A call made through an
        /// IdNameNoFilter reference does not fill PartNo.
        /// </summary>
        public new void CheckNulls()
        {
            base.CheckNulls();
            PartNo = PartNo ?? new StringsFilter(_sortOptions);
        }
    }
}
