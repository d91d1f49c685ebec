/*
 * A latitude and longitude point with sort and OR settings that counts as set only when both
 * numbers are stored. SetValue assigns the pair together, while the properties allow one half at a
 * time. Both getters return null until the pair is complete.
 */
namespace ALTEVEL.Domain.QueryableFilter.FieldTypeFilters
{
    public class LatitudeLongitudeFilter : BaseFieldTypeFilter
    {
        private double? _latitude;
        private double? _longitude;
        
        public LatitudeLongitudeFilter(SortOptions sortOptions) : base(sortOptions)
        {
        }

        public void SetValue(double? latitude, double? longitude, bool isOrConditional = false)
        {
            // One missing half discards both numbers and the OR flag.
            if (!latitude.HasValue || !longitude.HasValue)
            {
                _latitude = null;
                _longitude = null;
                IsValueSet = false;
                IsOrConditional = false;
            }
            else
            {
                _latitude = latitude;
                _longitude = longitude;
                IsValueSet = true;
                IsOrConditional = isOrConditional;
            }
        }

        public double? Latitude
        {
            get => IsValueSet ? _latitude : null;
            set
            {
                if (!value.HasValue)
                {
                    // Clearing one half keeps the other stored, so assigning the cleared half
                    // again completes the pair.
                    _latitude = null;
                    IsValueSet = false;
                    IsOrConditional = false;
                }
                else
                {
                    _latitude = value;
                    // For example, assigning a Latitude of 51.5 before any Longitude stores it but
                    // leaves IsValueSet false. The later Longitude assignment turns it on.
                    IsValueSet = _longitude.HasValue;
                }
            }
        }

        public double? Longitude
        {
            get => IsValueSet ? _longitude : null;
            set
            {
                if (!value.HasValue)
                {
                    _longitude = null;
                    IsValueSet = false;
                    IsOrConditional = false;
                }
                else
                {
                    _longitude = value;
                    IsValueSet = _latitude.HasValue;
                }
            }
        }
    }
}
