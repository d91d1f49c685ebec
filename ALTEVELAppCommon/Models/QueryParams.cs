using System.Collections.Generic;

namespace ALTEVEL.App.Common.Models
{
    /// <summary>
    /// Query string values for a read: named filters and an optional page.
    /// </summary>
    public class QueryParams
    {
        /// <summary>
        /// Each entry is sent as one query field; a null value is sent with no value.
        /// </summary>
        public Dictionary<string, string> Filters { get; set; }

        /// <summary>
        /// Left null when the server should apply its own paging.
        /// </summary>
        public Page Page { get; set; }
    }

    /// <summary>
    /// Page number, size and sort of a paged read.
    /// </summary>
    public class Page
    {
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        /// <summary>
        /// Name of the field to sort by; null keeps the server's order.
        /// </summary>
        public string SortBy { get; set; }
        public bool IsDesc { get; set; }
    }

    /// <summary>
    /// One page of items and the count of all items that matched.
    /// </summary>
    public class PageGenericityModel<T>
    {
        public List<T> Items { get; set; }
        public int TotalCount { get; set; }
    }
}
