/*
 * Holds switches for part queries: custom fields, media and suppliers are populated by default,
 * while storage paths and part-location subcollections are not.
 */
namespace ALTEVEL.Domain.QueryableFilter.Filters.PartFilter
{
    public class PartFilterOptions : FilterOptionsBase
    {
        
        public bool PopulateCustomFields { get; set; }
        public bool PopulateMedium { get; set; }
        public bool PopulateSuppliers { get; set; }
        public bool PopulateStoragePaths { get; set; }
        public bool PopulatePartLocationSubCollection { get; set; }
        /// <summary>
        /// The three string options start as empty strings through property initializers, which run
        /// before the constructor body, so they are not null unless a caller assigns null.
        /// </summary>
        public string PartDelimiter { get; set; } = string.Empty;
        public string PartCombine { get; set; } = string.Empty;
        public string PartCombineByColon { get; set; } = string.Empty;

        public PartFilterOptions() : base()
        {
            PopulateCustomFields = true;
            PopulateMedium = true;
            PopulateSuppliers = true;
            PopulateStoragePaths = false;
            PopulatePartLocationSubCollection = false;
        }
    }
}
