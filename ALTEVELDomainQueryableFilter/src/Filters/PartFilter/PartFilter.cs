/*
 * Builds a part query filter in which each field sub-filter, including the composite
 * id/name/number ones, is created non-null and bound to the single SortOptions in Sort. The
 * constructor settles Sort before CheckNulls so every new sub-filter receives that instance, then
 * defaults Options, the And condition and Reorder. CheckNulls only assigns properties that are
 * null and calls CheckNulls on each composite afterwards, so it also completes composites a caller
 * supplied. PartFilterGroups holds nested PartFilter instances, and ReorderType is serialized by
 * name.
 */
using ALTEVEL.Domain.QueryableFilter.FieldTypeFilters;
using ALTEVEL.Domain.QueryableFilter.Filters.BaseFilters;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace ALTEVEL.Domain.QueryableFilter.Filters.PartFilter
{
    public class PartFilter : FilterBaseWithCustomFields
    {
        public PartFilter() : base()
        {
            // CheckNulls does not assign Sort, so Sort must be non-null here; a Sort left by the
            // base constructor is kept.
            Sort = Sort ?? new SortOptions();
            CheckNulls();
            // Options has no initializer, so here it receives a new PartFilterOptions with its
            // defaults.
            Options = Options ?? new PartFilterOptions();

            FilterLogicalConditionType = LogicalConditionTypes.And;
            // NotSet is the first enum member and so is already the default value 0; this
            // assignment makes the starting value explicit.
            Reorder = ReorderType.NotSet;
        }

        public PartFilterOptions Options { get; set; }

        /// <summary>
        /// Each composite's CheckNulls runs right after its ?? line, so composites that were
        /// already set get completed as well. For the fields assigned here, a second call changes
        /// nothing.
        /// </summary>
        public void CheckNulls()
        {
            CustomFields = CustomFields ?? new List<CustomFieldFilter>();
            // Defaults to an empty list so nested groups can be added or iterated without a null
            // check.
            PartFilterGroups = PartFilterGroups ?? new List<PartFilter>();
            AlternatePartNumber = AlternatePartNumber ?? new StringsFilter(Sort);
            // Asset and the other IdNameNoFilter composites receive this same Sort instance, so
            // all their Ids, Name and No sub-filters share it with the parent.
            Asset = Asset ?? new IdNameNoFilter(Sort);
            Asset.CheckNulls();
            BarCode = BarCode ?? new StringsFilter(Sort);
            Category = Category ?? new IdNameNoFilter(Sort);
            Category.CheckNulls();
            CostCenter = CostCenter ?? new IdNameNoFilter(Sort);
            CostCenter.CheckNulls();
            CostRule = CostRule ?? new BytesFilter(Sort);
            CreatedBy = CreatedBy ?? new StringsFilter(Sort);
            DateCreated = DateCreated ?? new DateRangeFilter(Sort);
            Criticality = Criticality ?? new IdNameNoWeightFilter(Sort);
            Criticality.CheckNulls();
            Description = Description ?? new StringsFilter(Sort);
            LastModifiedBy = LastModifiedBy ?? new StringsFilter(Sort);
            DateLastModified = DateLastModified ?? new DateRangeFilter(Sort);
            IsActive = IsActive ?? new BoolFilter(Sort);
            Location = Location ?? new IdNameNoFilter(Sort);
            Location.CheckNulls();
            ManufacturerId = ManufacturerId ?? new IdsFilter(Sort);
            ManufacturerName = ManufacturerName ?? new StringsFilter(Sort);
            ManufacturerBarcode = ManufacturerBarcode ?? new StringsFilter(Sort);
            ManufacturerPartNumber = ManufacturerPartNumber ?? new StringsFilter(Sort);
            MinimumLevel = MinimumLevel ?? new DoublesFilter(Sort);
            MaximumLevel = MaximumLevel ?? new DoublesFilter(Sort);
            Name = Name ?? new StringsFilter(Sort);
            Notes = Notes ?? new StringsFilter(Sort);
            // PathDelimiter is a plain string, not a filter. When null it becomes a one-character
            // string holding a single backslash, because the char literal '\\' escapes to one
            // backslash.
            PathDelimiter = PathDelimiter ?? '\\'.ToString();
            ParLevel = ParLevel ?? new DoublesFilter(Sort);
            PartId = PartId ?? new IdsFilter(Sort);
            PartKit = PartKit ?? new IdNameNoFilter(Sort);
            PartKit.CheckNulls();
            PartNo = PartNo ?? new StringsFilter(Sort);
            PhotoId = PhotoId ?? new IdsFilter(Sort);
            PMProcedure = PMProcedure ?? new IdNameNoFilter(Sort);
            PMProcedure.CheckNulls();
            QuantityAvailable = QuantityAvailable ?? new DoublesFilter(Sort);
            QuantityOnBackOrder = QuantityOnBackOrder ?? new DoublesFilter(Sort);
            QuantityOnHand = QuantityOnHand ?? new DoublesFilter(Sort);
            QuantityOnOrder = QuantityOnOrder ?? new DoublesFilter(Sort);
            QuantityReserved = QuantityReserved ?? new DoublesFilter(Sort);
            Region = Region ?? new IdNameNoFilter(Sort);
            Region.CheckNulls();
            ReorderLevel = ReorderLevel ?? new DoublesFilter(Sort);
            // ReorderMethod is an int filter, separate from the Reorder enum property. CheckNulls
            // does not touch Reorder because a value type is never null.
            ReorderMethod = ReorderMethod ?? new IntFilter(Sort);
            ReorderQuantity = ReorderQuantity ?? new DoublesFilter(Sort);
            ReportId = ReportId ?? new IdFilter(Sort);
            RFID = RFID ?? new StringsFilter(Sort);
            Site = Site ?? new IdNameNoFilter(Sort);
            Site.CheckNulls();
            SubCategory = SubCategory ?? new IdNameNoFilter(Sort);
            SubCategory.CheckNulls();
            Supplier = Supplier ?? new IdNameNoPartNoFilter(Sort);
            Supplier.CheckNulls();
            UnitCost = UnitCost ?? new DoublesFilter(Sort);
            TotalCost = TotalCost ?? new DoublesFilter(Sort);
            UnitId = UnitId ?? new IdsFilter(Sort);
            UnitName = UnitName ?? new StringsFilter(Sort);
        }

        public List<PartFilter> PartFilterGroups { get; set; }
        public StringsFilter AlternatePartNumber { get; set; }
        public IdNameNoFilter Asset { get; set; }
        public StringsFilter BarCode { get; set; }
        public IdNameNoFilter Category { get; set; }
        public IdNameNoFilter CostCenter { get; set; }
        public BytesFilter CostRule { get; set; }
        public StringsFilter CreatedBy { get; set; }
        public DateRangeFilter DateCreated { get; set; }
        public IdNameNoWeightFilter Criticality { get; set; }
        public StringsFilter Description { get; set; }
        public BoolFilter IsActive { get; set; }
        public StringsFilter LastModifiedBy { get; set; }
        public IdNameNoFilter Location { get; set; }
        public DateRangeFilter DateLastModified { get; set; }
        public IdsFilter ManufacturerId { get; set; }
        public StringsFilter ManufacturerName { get; set; }
        public StringsFilter ManufacturerBarcode { get; set; }
        public StringsFilter ManufacturerPartNumber { get; set; }
        public DoublesFilter MinimumLevel { get; set; }
        public DoublesFilter MaximumLevel { get; set; }
        public StringsFilter Name { get; set; }
        public StringsFilter Notes { get; set; }
        public string PathDelimiter { get; set; }
        public DoublesFilter ParLevel { get; set; }
        public IdsFilter PartId { get; set; }
        public IdNameNoFilter PartKit { get; set; }
        public StringsFilter PartNo { get; set; }
        public IdsFilter PhotoId { get; set; }
        public IdNameNoFilter PMProcedure { get; set; }
        public DoublesFilter QuantityAvailable { get; set; }
        public DoublesFilter QuantityOnBackOrder { get; set; }
        public DoublesFilter QuantityOnHand { get; set; }
        public DoublesFilter QuantityOnOrder { get; set; }
        public DoublesFilter QuantityReserved { get; set; }
        /// <summary>
        /// This is an enum value, not a filter object, so it takes no SortOptions and is set only
        /// in the constructor.
        /// </summary>
        public ReorderType Reorder { get; set; }
        public DoublesFilter ReorderLevel { get; set; }
        public IntFilter ReorderMethod { get; set; }
        public DoublesFilter ReorderQuantity { get; set; }
        public IdNameNoFilter Region { get; set; } 
        public StringsFilter RFID { get; set; }
        public IdNameNoFilter Site { get; set; }
        public IdNameNoFilter SubCategory { get; set; }
        public IdNameNoPartNoFilter Supplier { get; set; }
        public DoublesFilter TotalCost { get; set; }
        public DoublesFilter UnitCost { get; set; }
        public IdsFilter UnitId { get; set; }
        public StringsFilter UnitName { get; set; }

        /// <summary>
        /// StringEnumConverter makes Newtonsoft.Json write and read this enum by member name, for
        /// example "BelowReorderLevel" instead of 2.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum ReorderType
        {
            /// <summary>
            /// Value 0; read as integers, AboveReorderLevel is 1 and BelowReorderLevel is 2.
            /// </summary>
            NotSet,
            AboveReorderLevel,
            BelowReorderLevel
        }
    }
}
