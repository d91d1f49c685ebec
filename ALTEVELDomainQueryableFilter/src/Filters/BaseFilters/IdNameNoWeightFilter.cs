/*
 * Extends IdNameNoFilter with an integer Weight filter that shares the same SortOptions.
 */
using ALTEVEL.Domain.QueryableFilter.FieldTypeFilters;

namespace ALTEVEL.Domain.QueryableFilter.Filters.BaseFilters
{
    public class IdNameNoWeightFilter : IdNameNoFilter
    {
        public IdNameNoWeightFilter(SortOptions sortOptions) : base(sortOptions)
        {
        }

        public IntFilter Weight { get; set; }

        /// <summary>
        /// Declared with new, so it runs only when called through this type. A call made through an
        /// IdNameNoFilter reference does not fill Weight.
        /// </summary>
        public new void CheckNulls()
        {
            base.CheckNulls();
            Weight = Weight ?? new IntFilter(_sortOptions);
        }
    }
}
