/*
 * Holds switches for location queries: custom fields and media are populated by default, the other
 * flags are off, and distances default to kilometers.
 */
using ALTEVEL.Domain.QueryableFilter.FieldTypeFilters;

namespace ALTEVEL.Domain.QueryableFilter.Filters.LocationFilter
{
    public class LocationFilterOptions : FilterOptionsBase
    {
        public bool PopulateCustomFields { get; set; }
        public bool PopulateMedium { get; set; }
        public bool PopulateParentPaths { get; set; }
        public bool ReturnAllLocations { get; set; }
        public bool PopulateUsers { get; set; }
        /// <summary>
        /// The constructor does not set this, so it stays null unless a caller assigns a delimiter.
        /// </summary>
        public string ParentPathDelimiter { get; set; }
        public bool RespectLocationAssignments { get; set; }
        public CoordinatesFilter.DistanceUOM DistanceUnitOfMeasure { get; set; }

        /// <summary>
        /// This constructor implicitly runs the parameterless FilterOptionsBase constructor before
        /// these assignments.
        /// </summary>
        public LocationFilterOptions()
        {
            PopulateCustomFields = true;
            PopulateMedium = true;
            ReturnAllLocations = false;
            PopulateParentPaths = false;
            PopulateUsers = false;
            RespectLocationAssignments = false;
            DistanceUnitOfMeasure = CoordinatesFilter.DistanceUOM.Kilometers;
        }
    }
}
