namespace ALTEVEL.App.Common.Models
{
    /// <summary>
    /// An inventory part.
    /// </summary>
    public class Part
    {
        public int PartId { get; set; }
        public string Name { get; set; }
        public string PartNo { get; set; }
        public string BarCode { get; set; }
        public string Description { get; set; }
        public int SiteId { get; set; }
        public int CategoryId { get; set; }
        public int LocationId { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// Where a part is stored.
    /// </summary>
    public class PartLocation
    {
        public int PartLocationId { get; set; }
        public int PartId { get; set; }
        public int LocationId { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Text fields typed in the part search; empty ones are not searched.
    /// </summary>
    public class PartSearch
    {
        public string PartName { get; set; }
        public string PartNo { get; set; }
        public string BarCode { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// The choices made on the part filter screen.
    /// </summary>
    public class PartFilter
    {
        /// <summary>
        /// The active choice that puts no condition on the parts.
        /// </summary>
        public const string ActiveAll = "All";
        /// <summary>
        /// The active choice that asks for inactive parts only.
        /// </summary>
        public const string ActiveNo = "No";

        public SortBy SelectedSortBy { get; set; }
        public string SelectedOrderBy { get; set; }
        public bool IsDesc { get; set; }
        public Site SelectedSite { get; set; }
        public Category SelectedCategory { get; set; }
        public Location SelectedLocation { get; set; }
        public string SelectedActive { get; set; }

        /// <summary>
        /// True unless the all choice is selected.
        /// </summary>
        public bool SelectedActiveNotSetToAll => !string.Equals(SelectedActive, ActiveAll, System.StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// True when the no choice is selected.
        /// </summary>
        public bool SelectedActiveSetToNo => string.Equals(SelectedActive, ActiveNo, System.StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// A sort option; its value is the field name sent to the server.
    /// </summary>
    public class SortBy
    {
        public string SortByValue { get; set; }
    }

    public class Site
    {
        public int SiteId { get; set; }
    }

    public class Location
    {
        public int LocationId { get; set; }
    }

    public class Category
    {
        public int CategoryId { get; set; }
    }
}
