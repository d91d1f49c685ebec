/*
 * Pairs a latitude and a longitude CoordinateFilter under the base sort settings. This filter's
 * own IsValueSet becomes true only through SetValue with both values present.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ALTEVEL.Domain.QueryableFilter.FieldTypeFilters
{
    public class CoordinatesFilter : BaseFieldTypeFilter
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public enum DistanceUOM
        {
            Kilometers,
            Miles
        }

        public CoordinatesFilter(SortOptions sortOptions) : base(sortOptions)
        {
            // Creates both children so that SetValue can call them without null checks. CheckNulls
            // is public so it can be rerun after either property has been assigned null.
            CheckNulls();
        }

        public CoordinateFilter Latitude { get; set; }
        public CoordinateFilter Longitude { get; set; }

        public void SetValue(double? latitude, double? longitude)
        {
            if (!latitude.HasValue || !longitude.HasValue)
            {
                // When either input is missing, only this flag is cleared. Both children keep
                // whatever they held before.
                IsValueSet = false;
            }
            else
            {
                Latitude.SetValue(latitude);
                Longitude.SetValue(longitude);
                IsValueSet = true;
            }
        }

        public void CheckNulls()
        {
            Latitude = Latitude ?? new CoordinateFilter();
            Longitude = Longitude ?? new CoordinateFilter();
        }
    }
}
