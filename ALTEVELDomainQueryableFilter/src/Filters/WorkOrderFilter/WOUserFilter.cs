/*
 * Unpaged user filter for work orders over department name, first name and last name, each a
 * StringsFilter made with the constructor's sort.
 */
using ALTEVEL.Domain.QueryableFilter.FieldTypeFilters;

namespace ALTEVEL.Domain.QueryableFilter.Filters.WorkOrderFilter
{
	public class WOUserFilter : FilterBaseNoPaging
	{
		/// <summary>
		/// Initializes a new instance of the WOUserFilter class.
		/// </summary>
		public WOUserFilter(SortOptions sort)
		{
			CheckNulls(sort);
		}

		public void CheckNulls(SortOptions sort)
		{			
			DepartmentName = DepartmentName ?? new StringsFilter(sort);
			FirstName = FirstName ?? new StringsFilter(sort);
			LastName = LastName ?? new StringsFilter(sort);
		}

		public bool AnyFilters
		{
			get
			{
				// The getter first replaces null sub-filters using this object's Sort, then
				// returns true if any of the three is filtered or sorted.
				CheckNulls(Sort);
				return DepartmentName.IsValueSet ||
					DepartmentName.SortBy ||
					FirstName.IsValueSet ||
					FirstName.SortBy ||
					LastName.IsValueSet ||
					LastName.SortBy;
			}
		}

		public StringsFilter DepartmentName { get; set; }
		public StringsFilter FirstName { get; set; }
		public StringsFilter LastName { get; set; }
	}
}
