/*
 * Optional Guid filter with an OR flag and a DoesNotEqual flag for negated matching. Clearing the
 * value resets both flags as well.
 */
using System;

namespace ALTEVEL.Domain.QueryableFilter.FieldTypeFilters
{
    public class GuidFilter : BaseFieldTypeFilter
    {
        private Guid? _value;

        public GuidFilter(SortOptions sortOptions) : base(sortOptions)
        {
            DoesNotEqual = false;
        }

        /// <summary>
        /// Unparsable text clears the filter.
        /// </summary>
        public void SetValue(string value, bool isOrConditional = false, bool doesNotEqual = false)
        {
            if (Guid.TryParse(value, out var valueAsGuid))
            {
                // Guid.TryParse accepts the standard formats, with or without hyphens, braces or
                // parentheses.
                SetValue(valueAsGuid, isOrConditional, doesNotEqual);
            }
            else
                SetValue((Guid?)null, isOrConditional, doesNotEqual);
        }

        public void SetValue(Guid? value, bool isOrConditional = false, bool doesNotEqual = false)
        {
            if (!value.HasValue)
            {
                // A null Guid ignores both flag arguments and clears everything.
                SetNullValue();
            }
            else
            {
                IsValueSet = true;
                IsOrConditional = isOrConditional;
                _value = value;
                // The Value setter below leaves both flags as they were. Only this method and
                // SetNullValue change them, apart from direct assignment.
                DoesNotEqual = doesNotEqual;
            }
        }

        public bool DoesNotEqual { get; set; }

        public Guid? Value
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
            IsValueSet = false;
            IsOrConditional = false;
            _value = null;
            DoesNotEqual = false;
        }
    }
}
