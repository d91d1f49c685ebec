/*
 * Builds a department query filter whose string, id and nested Site and WOType sub-filters are
 * created non-null and bound to one SortOptions. DepartmentFilterGroups holds further
 * DepartmentFilter instances, and the logical condition type defaults to And.
 */
using ALTEVEL.Domain.QueryableFilter.FieldTypeFilters;
using ALTEVEL.Domain.QueryableFilter.Filters.BaseFilters;
using System.Collections.Generic;

namespace ALTEVEL.Domain.QueryableFilter.Filters.DepartmentFilter
{
    public class DepartmentFilter : FilterBaseWithCustomFields
    {
        public DepartmentFilter() : base()
        {
            CheckNulls();
            Options = new DepartmentFilterOptions();
            // This list is assigned directly rather than through ??, and CheckNulls does not cover
            // it, so a null assigned later stays null.
            DepartmentFilterGroups = new List<DepartmentFilter>(); 
            FilterLogicalConditionType = LogicalConditionTypes.And;
        }

        public DepartmentFilterOptions Options { get; set; }

        public List<DepartmentFilter> DepartmentFilterGroups { get; set; }

        public void CheckNulls()
        {
            // Sort is set first so every sub-filter created below receives this same instance
            // instead of null.
            Sort = Sort ?? new SortOptions();
            CustomFields = CustomFields ?? new List<CustomFieldFilter>();
            Description = Description ?? new StringsFilter(Sort);
            Site = Site ?? new IdNameNoFilter(Sort);
            // CheckNulls also runs on a Site the caller supplied, so its Ids, Name and No get
            // filled too.
            Site.CheckNulls();
            WOType = WOType ?? new IdNameNoFilter(Sort);
            WOType.CheckNulls(); 
            DepartmentId = DepartmentId ?? new IdsFilter(Sort);
            DepartmentName = DepartmentName ?? new StringsFilter(Sort);
            DepartmentNo = DepartmentNo ?? new StringsFilter(Sort);
        }

        public StringsFilter Description { get; set; }
        public IdNameNoFilter Site { get; set; }
        public IdsFilter DepartmentId { get; set; }
        public StringsFilter DepartmentName { get; set; }
        public StringsFilter DepartmentNo { get; set; }
        public IdNameNoFilter WOType { get; set; }
    }
}
