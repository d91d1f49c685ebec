/*
 * Optional DateTime filter with an OR flag. A null value clears the date and the flag together, so
 * a set filter always holds a date.
 */
using System;

namespace ALTEVEL.Domain.QueryableFilter.FieldTypeFilters
{
    public class DateFilter : BaseFieldTypeFilter
    {
        private DateTime? _value;

        public DateFilter(SortOptions sortOptions) : base(sortOptions)
        {
        }

        public void SetValue(DateTime? value, bool isOrConditional = false)
        {
            if (!value.HasValue)
            {
                SetNullValue();
            }
            else
            {
                // Unlike the Value setter, this also records the OR flag. The Value setter leaves
                // the flag as it was.
                _value = value;
                IsValueSet = true;
                IsOrConditional = isOrConditional;
            }
        }

        public DateTime? Value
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
            IsOrConditional = false;
        }
    }
}
