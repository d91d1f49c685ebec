/*
 * Work category filter whose constructor fills every sub-filter, sets default options and an empty
 * list of nested groups, and combines conditions with And. All sub-filters are built with the same
 * Sort object inherited from the base class.
 */
using ALTEVEL.Domain.QueryableFilter.Filters.BaseFilters;

namespace ALTEVEL.Domain.QueryableFilter.Filters.WorkCategoryFilter
{
    public class WorkCategoryFilter : FilterBaseWithCustomFields
    {
        public WorkCategoryFilter()
        {
            CheckNulls();
            Options = new WorkCategoryFilterOptions();
            WorkCategoryFilterGroups = new System.Collections.Generic.List<WorkCategoryFilter>();
            FilterLogicalConditionType = LogicalConditionTypes.And;
        }

        public WorkCategoryFilterOptions Options { get; set; }

        /// <summary>
        /// Each group is itself a full WorkCategoryFilter, so groups can nest.
        /// </summary>
        public System.Collections.Generic.List<WorkCategoryFilter> WorkCategoryFilterGroups { get; set; }

        public void CheckNulls()
        {
            // Sort is resolved first because every filter created below takes it. Site and
            // Department then get their own CheckNulls, whether they were just made or were
            // already present.
            Sort = Sort ?? new SortOptions();
            CustomFields = CustomFields ?? new System.Collections.Generic.List<FieldTypeFilters.CustomFieldFilter>();
            Description = Description ?? new FieldTypeFilters.StringsFilter(Sort);
            Site = Site ?? new IdNameNoFilter(Sort);
            Site.CheckNulls();
            Department = Department ?? new IdNameNoFilter(Sort);
            Department.CheckNulls();
            WorkCategoryId = WorkCategoryId ?? new FieldTypeFilters.IdsFilter(Sort);
            WorkCategoryName = WorkCategoryName ?? new FieldTypeFilters.StringsFilter(Sort);
            WorkCategoryNo = WorkCategoryNo ?? new FieldTypeFilters.StringsFilter(Sort);
        }

		public FieldTypeFilters.StringsFilter Description { get; set; }
		public IdNameNoFilter Site { get; set; }
		public FieldTypeFilters.IdsFilter WorkCategoryId { get; set; }
		public FieldTypeFilters.StringsFilter WorkCategoryName { get; set; }
		public FieldTypeFilters.StringsFilter WorkCategoryNo { get; set; }
		public IdNameNoFilter Department { get; set; }
	}
}
