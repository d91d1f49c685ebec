/*
 * Date range that counts as set only when both the start and the end are present. SetValue
 * replaces both at once, while StartValue and EndValue can be assigned one at a time. Both getters
 * return null until the pair is complete.
 */
using Newtonsoft.Json;
using System;

namespace ALTEVEL.Domain.QueryableFilter.FieldTypeFilters
{
    public class DateRangeFilter : NonNumericFilterBase
    {
        private DateTime? _startValue;
        private DateTime? _endValue;

        public DateRangeFilter(SortOptions sortOptions) : base(sortOptions)
        {
        }

        public void SetValue(DateTime? startValue, DateTime? endValue, bool isOrConditional = false)
        {
            // One missing end discards both. For example, a start of Jan 1 with a null end leaves
            // both properties null rather than keeping Jan 1.
            if (!startValue.HasValue || !endValue.HasValue)
            {
                IsValueSet = false;
                _startValue = null;
                _endValue = null;
                IsOrConditional = false;
            }
            else
            {
                _startValue = startValue;
                _endValue = endValue;
                IsValueSet = true;
                IsOrConditional = isOrConditional;
            }
        }
        
        public DateTime? StartValue
        {
            // Hides a stored start until the range is complete, even though _startValue already
            // holds it.
            get => IsValueSet ? _startValue : null;
            set
            {
                if (!value.HasValue)
                {
                    IsValueSet = false;
                    IsOrConditional = false;
                    // Clearing the start also drops the OR flag but keeps the stored end, so
                    // assigning a new start later restores a complete range.
                    _startValue = null;
                }
                else
                {
                    _startValue = value;
                    // For example, assigning StartValue and then EndValue turns IsValueSet on only
                    // at the second assignment.
                    IsValueSet = _startValue.HasValue && _endValue.HasValue;
                }
            }
        }

        public DateTime? EndValue
        {
            get => IsValueSet ? _endValue : null;
            set
            {
                if (!value.HasValue)
                {
                    IsValueSet = false;
                    IsOrConditional = false;
                    _endValue = null;
                }
                else
                {
                    _endValue = value;
                    IsValueSet = _startValue.HasValue && _endValue.HasValue;
                }
            }
        }
    }
}
