/*
 * Work order result options that choose which related data to populate, plus delimiters for parts
 * and parent paths and a distance unit. The constructor turns on custom fields, medium, source and
 * origin source, and turns the other listed flags off.
 */
using ALTEVEL.Domain.QueryableFilter.FieldTypeFilters;

namespace ALTEVEL.Domain.QueryableFilter.Filters.WorkOrderFilter
{
	public class WorkOrderFilterOptions : FilterOptionsBase
	{
		/// <summary>
		/// Initializes a new instance of the WorkOrderFilterOptions class.
		/// </summary>
		public WorkOrderFilterOptions()
		{
            PopulateCustomFields = true;
            PopulateMedium = true;
            PopulateSource = true;
            PopulateParentPaths = false;
            PopulatePermissions = false;
            PopulateSubCollectionFlags = false;
            PopulateSourceSubCollections = false;

            PopulateOriginSource = true;
			PopulateLaborSubCollection = false;
			PopulatePartSubCollection = false;
			PopulatePartLocationSubCollection = false;
			PopulateTaskSubCollection = false;

			
			// Distances default to kilometres.
			DistanceUnitOfMeasure = CoordinatesFilter.DistanceUOM.Kilometers;
		}

		/// <summary>
		/// PopulateEquipmentUsageSubCollection, PopulateMediumSubCollection and
		/// PopulateGPSCoordinateFields are not set in the constructor, so they start as false, the
		/// bool default.
		/// </summary>
		public bool PopulateSubCollectionFlags { get; set; }
		public bool PopulateEquipmentUsageSubCollection { get; set; }
		public bool PopulateLaborSubCollection { get; set; }
		public bool PopulateMediumSubCollection { get; set; }
		public bool PopulateSourceSubCollections { get; set; }
		public bool PopulateTaskSubCollection { get; set; }
		public bool PopulatePartSubCollection { get; set; }
		public bool PopulatePartLocationSubCollection { get; set; }
		public bool PopulateCustomFields { get; set; }
		public bool PopulateMedium { get; set; }
		public bool PopulateSource { get; set; }
		public bool PopulateParentPaths { get; set; }
		public bool PopulateGPSCoordinateFields { get; set; }
		/// <summary>
		/// Unlike the part strings below, which start empty, ParentPathDelimiter starts null.
		/// </summary>
		public string ParentPathDelimiter { get; set; }

		public bool PopulatePermissions { get; set; }
		public bool PopulateOriginSource { get; set; }

		public string PartDelimiter { get; set; } = string.Empty;
		public string PartCombine { get; set; } = string.Empty;
		public string PartCombineByColon { get; set; } = string.Empty;

		public CoordinatesFilter.DistanceUOM DistanceUnitOfMeasure { get; set; }
	}
}
