/*
 * Holds one optional double coordinate, with no sort or OR settings. Parsing, SetValue and the
 * Value setter all treat a missing number as clearing the filter, so IsValueSet follows whether a
 * number is stored.
 */
using Newtonsoft.Json;

namespace ALTEVEL.Domain.QueryableFilter.FieldTypeFilters
{
    public class CoordinateFilter
    {
        private double? _value;

        public void SetValue(string value)
        {
            // double.TryParse reads the text with the current culture's number format, so the same
            // string can parse differently, or fail, under another locale.
            if (double.TryParse(value, out var valueAsDouble))
            {
                SetValue(valueAsDouble);
            }
            else
                SetValue((double?)null);
        }

        public void SetValue(double? value)
        {
            if (!value.HasValue)
            {
                // Null input, including unparsable text routed here, clears the value and the flag
                // together.
                SetNullValue();
            }
            else
            {
                _value = value;
                IsValueSet = true;
            }
        }

        public double? Value
        {
            get => IsValueSet ? _value : null;
            set
            {
                if (!value.HasValue)
                {
                    SetNullValue();
                }
                else
                {
                    _value = value;
                    IsValueSet = true;
                }
            }
        }

        private void SetNullValue()
        {
            _value = null;
            IsValueSet = false;
        }

        [JsonIgnore]
        public virtual bool IsValueSet { get; protected set; } = false;
    }
}
