/*
 * Holds an optional ApprovalType value with the sort and OR settings of its base classes. A byte
 * is stored only when it names a defined ApprovalType member; anything else clears the filter.
 */
using ALTEVEL.Common.Enums;

namespace ALTEVEL.Domain.QueryableFilter.FieldTypeFilters
{
    public class ApprovalTypeFilter : NonNumericFilterBase
    {
        private ApprovalType? _value;

        public ApprovalTypeFilter(SortOptions sortOptions) : base(sortOptions)
        {
        }

        public void SetValue(byte? value, bool isOrConditional = false)
        {
            // A null byte, or one that Enum.IsDefined rejects, resets the value, the OR flag and
            // IsValueSet together.
            if (value.HasValue && System.Enum.IsDefined(typeof(ApprovalType), value))
            {
                _value = (ApprovalType?)value;
                IsOrConditional = isOrConditional;
                IsValueSet = true;
            }
            else
            {
                _value = null;
                IsOrConditional = false;
                IsValueSet = false;
            }
        }

        public ApprovalType Value
        {
            // When unset, this reports NotRequired rather than null, so IsValueSet is the only way
            // to tell "no filter" from an explicit NotRequired.
            get { return _value ?? ApprovalType.NotRequired; }
            set
            {
                _value = value;
                IsValueSet = true;
            }
        }
    }
}
