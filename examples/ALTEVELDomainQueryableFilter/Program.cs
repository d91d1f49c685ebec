/*
 * Applies a work-order filter to a four-row list in three ways: as one chained predicate, as
 * ordering by its sort columns, and as a lone StringFilter applied straight to the queryable. Each
 * step prints its rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALTEVEL.Domain.QueryableFilter.Extensions;
using ALTEVEL.Domain.QueryableFilter.FieldTypeFilters;
using ALTEVEL.Domain.QueryableFilter.Filters.WorkOrderFilter;

namespace ALTEVEL.Domain.QueryableFilter.Example
{
    /// <summary>
    /// Fills a work-order filter the way a search screen does, turns it into a LINQ predicate
    /// over an in-memory list, orders the rows by its sort columns and prints the JSON body that
    /// the web client posts.
    /// </summary>
    public static class Program
    {
        public class WorkOrderRow
        {
            public long Id { get; set; }
            public string AssetName { get; set; }
            public long? SiteId { get; set; }
            public string StatusName { get; set; }
        }

        public static void Main()
        {
            // Row 3 has no SiteId and row 4 no AssetName, so the data reaches the null cases of
            // the id and string filters. Only rows 1 and 3 have a 1 in their asset name.
            var rows = new List<WorkOrderRow>
            {
                new WorkOrderRow { Id = 1, AssetName = "Pump 1", SiteId = 10, StatusName = "Open" },
                new WorkOrderRow { Id = 2, AssetName = "Pump 2", SiteId = 20, StatusName = "Closed" },
                new WorkOrderRow { Id = 3, AssetName = "Fan 1", SiteId = null, StatusName = "Open" },
                new WorkOrderRow { Id = 4, AssetName = null, SiteId = 10, StatusName = "On hold" }
            };

            var filter = new WorkOrderFilter();
            filter.Source.AssetName.AddValue("1", StringFilter.FilterMatchType.Contains);
            filter.Source.SiteId.AddValue(10);
            filter.Source.SiteId.AddValue((long?)null, IdFilter.FilterMatchType.IsNull, true);
            filter.WOStatus.StatusName.AddValue("Closed", StringFilter.FilterMatchType.DoesNotEqual);
            filter.WOStatus.StatusName.AddToSortBy();
            filter.Source.AssetName.AddToSortBy(true);
            // The custom field filter is passed to no Filter call below, so the LINQ predicate
            // ignores it.
            filter.AddCustomFieldFilter("c12", "urgent", StringFilter.FilterMatchType.Contains, false);

            // Each Filter call pairs one field filter with the name of a WorkOrderRow property.
            var predicate = PredicateFilterExtensions.TruePredicate<WorkOrderRow>()
                .Filter(filter.Source.AssetName, "AssetName")
                .Filter(filter.Source.SiteId, "SiteId")
                .Filter(filter.WOStatus.StatusName, "StatusName");
            Console.WriteLine($"Predicate: {predicate}");

            // Where on an EnumerableQuery returns another EnumerableQuery, which implements
            // IOrderedQueryable, so the cast holds before any sort is applied.
            var ordered = (IOrderedQueryable<WorkOrderRow>)rows.AsQueryable().Where(predicate);
            var firstSortApplied = false;
            // firstSortApplied is passed by ref, so both calls and every pass share it. The index
            // runs from 0 to SortedColumnCount minus 1, and both columns are offered at each
            // position.
            for (var index = 0; index < filter.SortedColumnCount; index++)
            {
                ordered = ordered.FilteredOrderBy(ref firstSortApplied, filter.WOStatus.StatusName, index, r => r.StatusName)
                    .FilteredOrderBy(ref firstSortApplied, filter.Source.AssetName, index, r => r.AssetName);
            }

            foreach (var row in ordered)
            {
                Console.WriteLine($"{row.Id} {row.AssetName ?? "(none)"} site {row.SiteId?.ToString() ?? "(none)"} {row.StatusName}");
            }

            // This StringFilter is built from filter.Sort and applied on its own, without the
            // chained predicate, so it tests all four rows.
            var open = new StringFilter(filter.Sort);
            open.SetValue("Open", StringFilter.FilterMatchType.Equals);
            Console.WriteLine($"Open rows: {string.Join(",", rows.AsQueryable().Filter(open, "StatusName").Select(r => r.Id))}");
            Console.WriteLine($"Search body: {filter}");
        }
    }
}
