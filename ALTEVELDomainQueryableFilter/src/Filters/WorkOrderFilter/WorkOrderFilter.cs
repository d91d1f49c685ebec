using ALTEVEL.Domain.QueryableFilter.FieldTypeFilters;
using System.Collections.Generic;

namespace ALTEVEL.Domain.QueryableFilter.Filters.WorkOrderFilter
{
    /// <summary>
    /// Search criteria for work orders. It uses the same pattern as PartFilter: every sub-filter is
    /// created up front, groups nest, and Options controls what is loaded with the results.
    /// </summary>
    public class WorkOrderFilter : FilterBaseWithCustomFields
    {
        public WorkOrderFilter() : base()
        {
            // This must come before CheckNulls, because every sub-filter built there stores this
            // SortOptions instance.
            Sort = Sort ?? new SortOptions();
            CheckNulls();
            Options = Options ?? new WorkOrderFilterOptions();
            FilterLogicalConditionType = LogicalConditionTypes.And;
        }

        public WorkOrderFilterOptions Options { get; set; }

        /// <summary>
        /// Only replaces null members, so values set earlier are kept and a second run changes
        /// nothing. Sub-filters created here share the current Sort instance, and the ones that
        /// already exist get their own members filled with it.
        /// </summary>
        public void CheckNulls()
        {
            CustomFields = CustomFields ?? new List<CustomFieldFilter>();
            // Nested groups are WorkOrderFilters, so a group can nest further. An empty list means
            // no groups.
            WorkOrderFilterGroups = WorkOrderFilterGroups ?? new List<WorkOrderFilter>();
            ReportId = ReportId ?? new IdFilter(Sort);
            Source = Source ?? new SourceFilter(Sort);
            Source.CheckNulls(Sort);
            WOStatus = WOStatus ?? new WOStatusFilter(Sort);
            WOStatus.CheckNulls(Sort);
            WOType = WOType ?? new WOTypeFilter(Sort);
            WOType.CheckNulls(Sort);
            WOUser = WOUser ?? new WOUserFilter(Sort);
            WOUser.CheckNulls(Sort);
            WorkType = WorkType ?? new WorkTypeFilter(Sort);
            WorkType.CheckNulls(Sort);
        }

        public List<WorkOrderFilter> WorkOrderFilterGroups { get; set; }
        public SourceFilter Source { get; set; }
        public WOStatusFilter WOStatus { get; set; }
        public WOTypeFilter WOType { get; set; }
        public WOUserFilter WOUser { get; set; }
        public WorkTypeFilter WorkType { get; set; }
    }
}
