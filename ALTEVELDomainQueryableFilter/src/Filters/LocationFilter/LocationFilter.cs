/*
 * Builds a location query filter in which every field sub-filter, including the nested composite
 * ones, is created non-null and bound to the single SortOptions held in Sort. The constructor
 * settles Sort first. CheckNulls then fills each null property with a fresh filter and keeps any
 * instance already set. Finally Options and the And condition get their defaults.
 * LocationFilterGroups holds nested LocationFilter instances of the same shape, and CheckNulls can
 * be called again at any time because it only touches null properties.
 */
using ALTEVEL.Domain.QueryableFilter.FieldTypeFilters;
using ALTEVEL.Domain.QueryableFilter.Filters.BaseFilters;
using ALTEVEL.Domain.QueryableFilter.Filters.UserFilter;
using System.Collections.Generic;

namespace ALTEVEL.Domain.QueryableFilter.Filters.LocationFilter
{
    public class LocationFilter : FilterBaseWithCustomFields
    {
        public LocationFilter() : base()
        {
            // This keeps any Sort present after the base constructor. CheckNulls never assigns
            // Sort itself, so Sort must be non-null before that call for the new sub-filters to
            // share it.
            Sort = Sort ?? new SortOptions();
            CheckNulls();
            // Options has no initializer, so it is null at this point and receives a fresh
            // LocationFilterOptions with its defaults.
            Options = Options ?? new LocationFilterOptions();
            FilterLogicalConditionType = LogicalConditionTypes.And;
        }

        public LocationFilterOptions Options { get; set; }

        /// <summary>
        /// Each ?? assigns only when the property is null. A second call, or a call on a partly
        /// populated filter, therefore leaves existing instances and their settings untouched.
        /// </summary>
        public void CheckNulls()
        {
            CustomFields = CustomFields ?? new List<CustomFieldFilter>();
            // Nested groups default to an empty list rather than null, so callers can iterate over
            // it or add to it without a null check.
            LocationFilterGroups = LocationFilterGroups ?? new List<LocationFilter>();
            Address1 = Address1 ?? new StringsFilter(Sort);
            Address2 = Address2 ?? new StringsFilter(Sort);
            BarCode = BarCode ?? new StringsFilter(Sort);
            Building = Building ?? new BoolFilter(Sort);
            Occupancy = Occupancy ?? new IntFilter(Sort);
            City = City ?? new StringsFilter(Sort);
            ColorCode = ColorCode ?? new StringsFilter(Sort);
            // The instance is created as IdNameNoColorFilter but held in an IdNameNoFilter-typed
            // property. The CheckNulls call below therefore binds to the base method by static
            // type and fills only Ids, Name and No.
            CostCenter = CostCenter ?? new IdNameNoColorFilter(Sort);
            CostCenter.CheckNulls();
            CountryCode = CountryCode ?? new StringsFilter(Sort);
            CreatedBy = CreatedBy ?? new StringsFilter(Sort);
            Criticality = Criticality ?? new IdNameNoWeightFilter(Sort);
            Criticality.CheckNulls();
            DateBuilt = DateBuilt ?? new DateRangeFilter(Sort);
            DateCreated = DateCreated ?? new DateRangeFilter(Sort);
            // Besides the DateCreated range filter, start and end dates also exist as separate
            // DatesFilter fields; the same pairing repeats for modification dates.
            DateCreatedEnd = DateCreatedEnd ?? new DatesFilter(Sort);
            DateCreatedStart = DateCreatedStart ?? new DatesFilter(Sort);
            DateLastModified = DateLastModified ?? new DateRangeFilter(Sort);
            DateModifiedEnd = DateModifiedEnd ?? new DatesFilter(Sort);
            DateModifiedStart = DateModifiedStart ?? new DatesFilter(Sort);
            Description = Description ?? new StringsFilter(Sort);
            LastModifiedBy = LastModifiedBy ?? new StringsFilter(Sort);
            LocationCondition = LocationCondition ?? new IdNameNoColorFilter(Sort);
            LocationCondition.CheckNulls();
            LocationId = LocationId ?? new IdsFilter(Sort);
            LocationIndex = LocationIndex ?? new IntFilter(Sort);
            LocationNo = LocationNo ?? new StringsFilter(Sort);
            LocationStatus = LocationStatus ?? new IdNameNoLocationStatusCategoryFilter(Sort);
            // LocationStatus is typed as IdNameNoLocationStatusCategoryFilter, so this call
            // reaches the hiding method and also fills LocationStatusCategory.
            LocationStatus.CheckNulls();
            LocationUserId = LocationUserId ?? new IntFilter(Sort);
            // The name is written as UserFilter.UserFilter because the bare name, looked up
            // through the enclosing namespaces, resolves to the sibling UserFilter namespace
            // rather than the class.
            LocationUser = LocationUser ?? new UserFilter.UserFilter(Sort);
            MediumName = MediumName ?? new StringsFilter(Sort);
            Name = Name ?? new StringsFilter(Sort);
            ParentLocationId = ParentLocationId ?? new IdsFilter(Sort);
            ParentLocationName = ParentLocationName ?? new StringsFilter(Sort);
            ParentLocationNo = ParentLocationNo ?? new StringsFilter(Sort);
            PostalCode = PostalCode ?? new StringsFilter(Sort);
            Region = Region ?? new IdNameNoFilter(Sort);
            Region.CheckNulls();
            ReportId = ReportId ?? new IdFilter(Sort);
            SquareFootage = SquareFootage ?? new DoublesFilter(Sort);
            Site = Site ?? new IdNameNoFilter(Sort);
            Site.CheckNulls();
            StateProvince = StateProvince ?? new StringsFilter(Sort);
            SubType = SubType ?? new StringsFilter(Sort);
            TagColorCodes = TagColorCodes ?? new StringsFilter(Sort);
            TagNames = TagNames ?? new StringsFilter(Sort);
            Coordinates = Coordinates ?? new CoordinatesFilter(Sort);
        }

        public List<LocationFilter> LocationFilterGroups { get; set; }
        public StringsFilter Address1 { get; set; }
        public StringsFilter Address2 { get; set; }
        public StringsFilter BarCode { get; set; }
        public BoolFilter Building { get; set; }
        public StringsFilter CreatedBy { get; set; }
        public StringsFilter City { get; set; }
        public StringsFilter ColorCode { get; set; }
        /// <summary>
        /// Declared as the base type, so any IdNameNoFilter subtype can be assigned. CheckNulls
        /// creates the color variant only when this property is null.
        /// </summary>
        public IdNameNoFilter CostCenter { get; set; }
        public StringsFilter CountryCode { get; set; }
        public IdNameNoWeightFilter Criticality { get; set; }
        public DateRangeFilter DateBuilt { get; set; }
        public DateRangeFilter DateCreated { get; set; }
        public DatesFilter DateCreatedStart { get; set; }
        public DatesFilter DateCreatedEnd { get; set; }
        public DateRangeFilter DateLastModified { get; set; }
        public DatesFilter DateModifiedStart { get; set; }
        public DatesFilter DateModifiedEnd { get; set; }
        public StringsFilter Description { get; set; }
        public StringsFilter LastModifiedBy { get; set; }
        public IdNameNoFilter LocationCondition { get; set; }
        public IdsFilter LocationId { get; set; }
        public IntFilter LocationIndex { get; set; }
        public StringsFilter LocationNo { get; set; }
        public IdNameNoLocationStatusCategoryFilter LocationStatus { get; set; }
        public IntFilter LocationUserId { get; set; }
        public UserFilter.UserFilter LocationUser { get; set; }
        public StringsFilter MediumName { get; set; }
        public StringsFilter Name { get; set; }
        public IntFilter Occupancy { get; set; }
        public IdsFilter ParentLocationId { get; set; }
        public StringsFilter ParentLocationName { get; set; }
        public StringsFilter ParentLocationNo { get; set; }
        public StringsFilter PostalCode { get; set; }
        public IdNameNoFilter Region { get; set; }
        public DoublesFilter SquareFootage { get; set; }
        public IdNameNoFilter Site { get; set; }
        public StringsFilter StateProvince { get; set; }
        public StringsFilter SubType { get; set; }
        public StringsFilter TagColorCodes { get; set; }
        public StringsFilter TagNames { get; set; }
        public CoordinatesFilter Coordinates { get; set; }
    }
}
