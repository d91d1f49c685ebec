/*
 * Pairs a custom-field id with a StringFilter for its value, sharing the caller's SortOptions.
 */
namespace ALTEVEL.Domain.QueryableFilter.FieldTypeFilters
{ 
    public class CustomFieldFilter : NonNumericFilterBase
    {
        public CustomFieldFilter(SortOptions sortOptions) : base(sortOptions)
        {
            // FieldValue is still null at this point, so a new StringFilter is always created.
            FieldValue = FieldValue ?? new StringFilter(sortOptions);    
        }

        public StringFilter FieldValue { get; set; }

        public int FieldId { get; set; }
    }
}
