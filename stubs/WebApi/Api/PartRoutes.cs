// Stand-in for the product's web API: the part routes, over the store's "parts" and "partlocations".
using ALTEVEL.App.Common.Models;
using ALTEVEL.Domain.QueryableFilter.Extensions;
using Newtonsoft.Json.Linq;
using PartFilter = ALTEVEL.Domain.QueryableFilter.Filters.PartFilter.PartFilter;

namespace WebApi.Stub
{
    public static class PartRoutes
    {
        public static void MapPartRoutes(this IEndpointRouteBuilder api)
        {
            // Text fields match when they contain the sent text, ids and the active flag when equal;
            // a field not sent puts no condition.
            api.MapGet("parts", (HttpRequest request) =>
            {
                var query = request.Query;
                return Api.Page(request, Store.Shared.List("parts", part =>
                    Contains(part, "Name", query["partName"]) && Contains(part, "PartNo", query["partNo"])
                    && Contains(part, "BarCode", query["barcode"]) && Contains(part, "Description", query["description"])
                    && Equal(part, "SiteId", query["siteId"]) && Equal(part, "CategoryId", query["categoryId"])
                    && Equal(part, "LocationId", query["locationId"]) && Equal(part, "IsActive", query["active"])));
            });

            api.MapGet("partbarcode", (string barCode) =>
                Api.Found(Store.Shared.List("parts", part => (string)part["BarCode"] == barCode).FirstOrDefault()));

            api.MapGet("parts/{partId:long}", (long partId) => Api.Found(Store.Shared.Get("parts", "PartId", partId)));

            api.MapGet("parts/{partId:long}/partlocations", (long partId, HttpRequest request) =>
                Store.Shared.Get("parts", "PartId", partId) == null
                    ? Results.NotFound()
                    : Api.Json(new JArray(Store.Shared.List("partlocations", location => (long)location["PartId"] == partId)), Api.IncludeNulls(request)));

            // The filter's part fields are applied with the queryable filter's own predicates and the
            // rows ordered by its sort columns. IsActive only when true: a BoolFilter reads back from
            // JSON as set (to false) even when it was never set.
            api.MapPost("v2/parts/searches", async (HttpRequest request) =>
            {
                var filter = (await Api.ReadBody(request)).ToObject<PartFilter>();
                var where = PredicateFilterExtensions.TruePredicate<Part>()
                    .Filter(filter.PartId, nameof(Part.PartId))
                    .Filter(filter.Name, nameof(Part.Name))
                    .Filter(filter.PartNo, nameof(Part.PartNo))
                    .Filter(filter.BarCode, nameof(Part.BarCode))
                    .Filter(filter.Description, nameof(Part.Description))
                    .Filter(filter.Site.Ids, nameof(Part.SiteId))
                    .Filter(filter.Category.Ids, nameof(Part.CategoryId))
                    .Filter(filter.Location.Ids, nameof(Part.LocationId))
                    .Filter(filter.IsActive.Value ? filter.IsActive : null, nameof(Part.IsActive));
                var parts = (IOrderedQueryable<Part>)Store.Shared.List("parts").Select(part => part.ToObject<Part>()).AsQueryable().Where(where);
                var firstSortApplied = false;
                for (var index = 0; index < filter.SortedColumnCount; index++)
                {
                    parts = parts.FilteredOrderBy(ref firstSortApplied, filter.PartId, index, part => part.PartId)
                        .FilteredOrderBy(ref firstSortApplied, filter.Name, index, part => part.Name)
                        .FilteredOrderBy(ref firstSortApplied, filter.PartNo, index, part => part.PartNo)
                        .FilteredOrderBy(ref firstSortApplied, filter.BarCode, index, part => part.BarCode)
                        .FilteredOrderBy(ref firstSortApplied, filter.Description, index, part => part.Description)
                        .FilteredOrderBy(ref firstSortApplied, filter.Site.Ids, index, part => part.SiteId)
                        .FilteredOrderBy(ref firstSortApplied, filter.Category.Ids, index, part => part.CategoryId)
                        .FilteredOrderBy(ref firstSortApplied, filter.Location.Ids, index, part => part.LocationId);
                }
                return Api.Json(Api.Page(parts.Select(JObject.FromObject), filter.Page.PageNumber, filter.Page.PageSize));
            });
        }

        private static bool Contains(JObject item, string field, string text)
        {
            return string.IsNullOrEmpty(text) || ((string)item[field] ?? string.Empty).Contains(text, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Compares the field's text with the sent text, so 3 equals "3" and true equals "True".
        /// </summary>
        public static bool Equal(JObject item, string field, string text)
        {
            return string.IsNullOrEmpty(text) || string.Equals(item[field]?.ToString(), text, StringComparison.OrdinalIgnoreCase);
        }
    }
}
