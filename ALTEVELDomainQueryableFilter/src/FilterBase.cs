using Newtonsoft.Json;

namespace ALTEVEL.Domain.QueryableFilter
{
    /// <summary>
    /// Base class to handle all Filter classes
    /// </summary>
    public class FilterBase : FilterBaseNoPaging
    {
        public PageOptions Page { get; set; }

        public SerializationOptions SerializationOptions { get; set; }

        /// <summary>
        /// Initializes a new instance of the FilterBase class.
        /// </summary>
        public FilterBase()
        {
            Page = new PageOptions();
            IsAggregateReport = false;
            SerializationOptions = new SerializationOptions();
        }

        public bool IsAggregateReport { get; set; }

        public FieldTypeFilters.IdFilter ReportId { get; set; }

    }
}
