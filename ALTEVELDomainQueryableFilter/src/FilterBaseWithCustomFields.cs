/*
 * Extends the paged filter with a list of per-field filters keyed by a numeric field id. Callers
 * add either a sort or a value condition for a field named by a string such as "c12". Both methods
 * strip the letter c, parse a non-negative integer, ignore anything else and build each new entry
 * with this filter's Sort.
 */
using System.Collections.Generic;
using System.Linq;
using ALTEVEL.Domain.QueryableFilter.FieldTypeFilters;
using Newtonsoft.Json;

namespace ALTEVEL.Domain.QueryableFilter
{
    /// <summary>
    /// Base class to handle all Filter classes
    /// </summary>
    public class FilterBaseWithCustomFields : FilterBase
    {
        /// <summary>
        /// Initializes a new instance of the FilterBaseWithCustomFields class.
        /// </summary>
        public FilterBaseWithCustomFields()
        {            
            CustomFields = new List<CustomFieldFilter>();
        }

        public List<CustomFieldFilter> CustomFields { get; set; }


        /// <summary>
        /// Reuses the first existing entry with the same id, so a field that was filtered earlier
        /// also gets sorted; otherwise it adds a new StringFilter entry. For example "C7" becomes
        /// field 7.
        /// </summary>
        public void AddCustomFieldSort(string fieldNumber, bool sortDescending)
        {
            fieldNumber = fieldNumber.Replace("c", string.Empty).Replace("C", string.Empty);

            if (!int.TryParse(fieldNumber, out int fieldId))
                return;

            // int.TryParse accepts a leading minus sign, so "-3" parses and has to be rejected
            // here.
            if (fieldId < 0)
                return;

            var cf = CustomFields.FirstOrDefault(f => f.FieldId == fieldId);

            if (cf != null)
            {
                cf.FieldValue.AddToSortBy(sortDescending);
                return;
            }

            var fieldValue = new StringFilter(this.Sort);

            fieldValue.AddToSortBy(sortDescending);

            var fltr = new CustomFieldFilter(Sort)
            {
                FieldId = fieldId,
                FieldValue = fieldValue
            };

            CustomFields.Add(fltr);
        }

        /// <summary>
        /// Blank values are dropped before any parsing. Unlike AddCustomFieldSort, a repeated field
        /// id adds a second entry rather than reusing the first.
        /// </summary>
        public void AddCustomFieldFilter(string fieldNumber, string value, StringFilter.FilterMatchType filterMatchType, bool isOrConditional)
        {
            if (string.IsNullOrWhiteSpace(value))
                return;

            var fieldValue = new StringFilter(Sort);
            fieldValue.SetValue(value, filterMatchType, isOrConditional);

            if (string.IsNullOrEmpty(fieldNumber) || !fieldValue.IsValueSet)
                return;

            fieldNumber = fieldNumber.Replace("c", string.Empty).Replace("C", string.Empty);

            if (!int.TryParse(fieldNumber, out int fieldId))
                return;

            if (fieldId < 0)
                return;

            var fltr = new CustomFieldFilter(Sort)
            {
                FieldId = fieldId,
                FieldValue = fieldValue
            };

            CustomFields.Add(fltr);
        }
    }
}
