/*
 * Adds a Color string filter to the Ids, Name and No filter, built from the same SortOptions the
 * base constructor stored.
 */
using ALTEVEL.Domain.QueryableFilter.FieldTypeFilters;

namespace ALTEVEL.Domain.QueryableFilter.Filters.BaseFilters
{
    public class IdNameNoColorFilter : IdNameNoFilter
    {
        public IdNameNoColorFilter(SortOptions sortOptions) : base(sortOptions)
        {
            
        }

        /// <summary>
        /// This method hides the base method rather than overriding it. It runs only when called
        /// through a reference typed as IdNameNoColorFilter.
        /// </summary>
        public new void CheckNulls()
        {
            base.CheckNulls();
            Color = Color ?? new StringsFilter(_sortOptions);
        }

        public StringsFilter Color { get; set; }
    }
}
