/*
 * Optional boolean filter with an OR flag. Text that bool.TryParse rejects clears the value and
 * the flag.
 */
namespace ALTEVEL.Domain.QueryableFilter.FieldTypeFilters
{
    public class BoolFilter : NonNumericFilterBase
    {
        private bool _value;

        public BoolFilter(SortOptions sortOptions) : base(sortOptions)
        {
        }

        public void SetValue(string value, bool isOrConditional = false)
        {
            // bool.TryParse accepts only "true" or "false" in any letter case, so input like "1"
            // or "yes" clears the filter.
            if (bool.TryParse(value, out var valueAsBool))
            {
                SetValue(valueAsBool, isOrConditional);
            }
            else
                SetNullValue();
        }

        public void SetValue(bool value, bool isOrConditional = false)
        {
            _value = value;
            IsValueSet = true;
            IsOrConditional = isOrConditional;
        }

        public bool Value
        {
            // Reports false when unset; check IsValueSet to tell an explicit false from no filter.
            get { return IsValueSet ? _value : false; }
            set
            {
                _value = value;
                IsValueSet = true;
            }
        }

        private void SetNullValue()
        {
            IsValueSet = false;
            IsOrConditional = false;
            _value = false;
        }
    }
}
