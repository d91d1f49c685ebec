/*
 * Unpaged filter over asset, location, meter title, region, site and type fields, holding one
 * typed sub-filter per field. The constructor and CheckNulls create any missing sub-filter with a
 * given SortOptions. AnyFilters reports whether at least one field carries a value or a sort flag.
 * A field added here must also be added to both CheckNulls and AnyFilters, or it will stay null or
 * be ignored by that check.
 */
using ALTEVEL.Domain.QueryableFilter.FieldTypeFilters;

namespace ALTEVEL.Domain.QueryableFilter.Filters.WorkOrderFilter
{
	public class SourceFilter : FilterBaseNoPaging
	{
		/// <summary>
		/// Initializes a new instance of the SourceFilter class.
		/// </summary>
		public SourceFilter(SortOptions sort)
		{
			// Sub-filters are built with the passed sort, which is a different object from the
			// Sort the base constructor just created on this instance.
			CheckNulls(sort);                      
		}

		/// <summary>
		/// Only null properties are replaced, so existing values and sort flags are kept, and once
		/// all are set a further call changes nothing.
		/// </summary>
		public void CheckNulls(SortOptions sort)
		{
			AssetBarcode = AssetBarcode				?? new StringsFilter(sort);			
			AssetCategoryId = AssetCategoryId		?? new IdsFilter(sort);
			AssetCategoryName = AssetCategoryName	?? new StringsFilter(sort);
			AssetCriticalityName = AssetCriticalityName	?? new StringsFilter(sort);
			AssetCriticalityNo = AssetCriticalityNo	?? new StringsFilter(sort);
			AssetCriticalityWeight = AssetCriticalityWeight ?? new IntFilter(sort);
			AssetId = AssetId						?? new IdsFilter(sort);
			AssetName = AssetName					?? new StringsFilter(sort);
			AssetNo = AssetNo						?? new StringsFilter(sort);
			AssetSerialNo = AssetSerialNo			?? new StringsFilter(sort);
			LocationCriticalityName = LocationCriticalityName ?? new StringsFilter(sort);
			LocationCriticalityNo = LocationCriticalityNo ?? new StringsFilter(sort);
			LocationCriticalityWeight = LocationCriticalityWeight ?? new IntFilter(sort);
			LocationId = LocationId					?? new IdsFilter(sort);
			LocationName = LocationName				?? new StringsFilter(sort);
			LocationNo = LocationNo		            ?? new StringsFilter(sort);
			Make = Make								?? new StringsFilter(sort);			
			MeterTitleId = MeterTitleId				?? new IdsFilter(sort);
			MeterTitleName = MeterTitleName			?? new StringsFilter(sort);
			MeterTitleNo = MeterTitleNo				?? new StringsFilter(sort);
			Model = Model							?? new StringsFilter(sort);			
			RegionId = RegionId						?? new IdsFilter(sort);
			RegionName = RegionName					?? new StringsFilter(sort);			
			RFID = RFID								?? new StringsFilter(sort);			
			SiteId = SiteId							?? new IdsFilter(sort);
			SiteName = SiteName						?? new StringsFilter(sort);
			SiteNo = SiteNo							?? new StringsFilter(sort);
			// TypeId uses a byte-valued filter, unlike the other id fields, which use IdsFilter.
			TypeId = TypeId							?? new BytesFilter(sort);
		}

		/// <summary>
		/// Reading this property has a side effect: it first fills any null sub-filter using this
		/// object's own Sort rather than the constructor's sort, which matters after a property has
		/// been set to null.
		/// </summary>
		public bool AnyFilters
		{
			get
			{
				CheckNulls(Sort);
				// All 28 sub-filters are checked for IsValueSet or SortBy. The OR chain stops at
				// the first true, so a filter that only sorts on TypeId still counts as active.
				return AssetBarcode.IsValueSet ||
					AssetBarcode.SortBy ||
					AssetCategoryName.IsValueSet ||
					AssetCategoryName.SortBy ||
					AssetCategoryId.IsValueSet ||
					AssetCategoryId.SortBy ||
					AssetCriticalityName.IsValueSet ||
					AssetCriticalityName.SortBy ||
					AssetCriticalityNo.IsValueSet ||
					AssetCriticalityNo.SortBy ||
					AssetCriticalityWeight.IsValueSet ||
					AssetCriticalityWeight.SortBy ||
					AssetId.IsValueSet ||
					AssetId.SortBy ||
					AssetName.IsValueSet ||
					AssetName.SortBy ||
					AssetNo.IsValueSet ||
					AssetNo.SortBy ||
					AssetSerialNo.IsValueSet ||
					AssetSerialNo.SortBy ||
					LocationCriticalityName.IsValueSet ||
					LocationCriticalityName.SortBy ||
					LocationCriticalityNo.IsValueSet ||
					LocationCriticalityNo.SortBy ||
					LocationCriticalityWeight.IsValueSet ||
					LocationCriticalityWeight.SortBy ||
					LocationId.IsValueSet ||
					LocationId.SortBy ||
					LocationName.IsValueSet ||
					LocationName.SortBy ||
					LocationNo.IsValueSet ||
					LocationNo.SortBy ||
					Make.IsValueSet ||
					Make.SortBy ||
					Model.IsValueSet ||
					Model.SortBy ||
					MeterTitleId.IsValueSet ||
					MeterTitleId.SortBy ||
					MeterTitleName.IsValueSet ||
					MeterTitleName.SortBy ||
					MeterTitleNo.IsValueSet ||
					MeterTitleNo.SortBy ||
					RegionId.IsValueSet ||
					RegionId.SortBy ||
					RegionName.IsValueSet ||
					RegionName.SortBy ||
					RFID.IsValueSet ||
					RFID.SortBy ||
					SiteId.IsValueSet ||
					SiteId.SortBy ||
					SiteName.IsValueSet ||
					SiteName.SortBy ||
					SiteNo.IsValueSet ||
					SiteNo.SortBy ||
					TypeId.IsValueSet ||
					TypeId.SortBy;
			}
		}

		/// <summary>
		/// Setters are public and accept null, so these properties are only sure to be non-null
		/// right after construction or after CheckNulls or AnyFilters has run.
		/// </summary>
		public StringsFilter AssetBarcode { get; set; }
		public StringsFilter AssetCategoryName { get; set; }
		public IdsFilter AssetCategoryId { get; set; }
		public StringsFilter AssetCriticalityName { get; set; }
		public StringsFilter AssetCriticalityNo { get; set; }
		public IntFilter AssetCriticalityWeight { get; set; }
		public IdsFilter AssetId { get; set; }
		public StringsFilter AssetName { get; set; }
		public StringsFilter AssetNo { get; set; }
		public StringsFilter AssetSerialNo { get; set; }
		public StringsFilter LocationCriticalityName { get; set; }
		public StringsFilter LocationCriticalityNo { get; set; }
		public IntFilter LocationCriticalityWeight { get; set; }
		public IdsFilter LocationId { get; set; }
		public StringsFilter LocationName { get; set; }
		public StringsFilter LocationNo { get; set; }
		public StringsFilter Make { get; set; }
		public StringsFilter Model { get; set; }
		public IdsFilter MeterTitleId { get; set; }
		public StringsFilter MeterTitleName { get; set; }
		public StringsFilter MeterTitleNo { get; set; }
		public IdsFilter RegionId { get; set; }
		public StringsFilter RegionName { get; set; }
		public StringsFilter RFID { get; set; }
		public IdsFilter SiteId { get; set; }
		public StringsFilter SiteName { get; set; }
		public StringsFilter SiteNo { get; set; }
		public BytesFilter TypeId { get; set; }
	}
}
