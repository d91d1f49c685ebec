/*
 * Unpaged work type filter over id, name and number; the constructor builds all three with the
 * supplied sort.
 */
using ALTEVEL.Domain.QueryableFilter.FieldTypeFilters;

namespace ALTEVEL.Domain.QueryableFilter.Filters.WorkOrderFilter
{
	public class WorkTypeFilter : FilterBaseNoPaging
	{
		/// <summary>
		/// Initializes a new instance of the WorkTypeFilter class.
		/// </summary>
		public WorkTypeFilter(SortOptions sort)
		{
			CheckNulls(sort);
		}

		public void CheckNulls(SortOptions sort)
		{			
			WorkTypeId = WorkTypeId ?? new IdsFilter(sort);
			WorkTypeName = WorkTypeName ?? new StringsFilter(sort);
			WorkTypeNo = WorkTypeNo ?? new StringsFilter(sort);
		}

		public bool AnyFilters
		{
			get
			{
				// CheckNulls here uses this object's Sort, so a sub-filter recreated during this
				// getter is not built from the constructor's sort.
				CheckNulls(Sort);
				return WorkTypeId.IsValueSet ||
					WorkTypeId.SortBy ||
					WorkTypeName.IsValueSet ||
					WorkTypeName.SortBy ||
					WorkTypeNo.IsValueSet ||
					WorkTypeNo.SortBy;
			}
		}

		public IdsFilter WorkTypeId { get; set; }
		public StringsFilter WorkTypeName { get; set; }
		public StringsFilter WorkTypeNo { get; set; }
	}
}
