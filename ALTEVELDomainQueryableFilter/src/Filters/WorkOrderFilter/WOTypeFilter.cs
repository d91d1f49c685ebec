/*
 * Unpaged work order type filter over name, number and id, with every sub-filter created from the
 * constructor's sort.
 */
using ALTEVEL.Domain.QueryableFilter.FieldTypeFilters;

namespace ALTEVEL.Domain.QueryableFilter.Filters.WorkOrderFilter
{
	public class WOTypeFilter : FilterBaseNoPaging
	{
		/// <summary>
		/// Initializes a new instance of the WOTypeFilter class.
		/// </summary>
		public WOTypeFilter(SortOptions sort)
		{
			CheckNulls(sort);          
		}

		public void CheckNulls(SortOptions sort)
		{			
			WOTypeName = WOTypeName ?? new StringsFilter(sort);
			WOTypeNo = WOTypeNo ?? new StringsFilter(sort);
			WOTypeId = WOTypeId ?? new IdsFilter(sort);
		}

		public bool AnyFilters
		{
			get
			{
				// Repopulates any null sub-filter with this object's own Sort before testing all
				// three for a value or a sort flag.
				CheckNulls(Sort);
				return WOTypeName.IsValueSet ||
					WOTypeName.SortBy ||
					WOTypeNo.IsValueSet ||
					WOTypeNo.SortBy ||
					WOTypeId.IsValueSet ||
					WOTypeId.SortBy;
			}
		}

		public StringsFilter WOTypeName { get; set; }
		public StringsFilter WOTypeNo { get; set; }
		public IdsFilter WOTypeId { get; set; }
	}
}
