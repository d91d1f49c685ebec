// Stand-in for the product's web API: work orders and service requests, their searches, statuses,
// types and custom fields, over the store's "workorders", "workorderstatuses", "wotypes",
// "customfields" and "grants".
using ALTEVEL.App.Common.Enumerations;
using ALTEVEL.App.Common.Models;
using ALTEVEL.Domain.QueryableFilter.Extensions;
using ALTEVEL.Domain.QueryableFilter.Filters.WorkOrderFilter;
using Newtonsoft.Json.Linq;

namespace WebApi.Stub
{
    /// <summary>
    /// Maps the work order routes over the shared store's "workorders" collection, keyed by
    /// WorkOrderId, and WorkOrderItemRoutes uses the WorkOrders and WorkOrderId constants declared
    /// here. Each handler reads the JSON body with Api.ReadBody, goes through Store.Shared, and
    /// answers with Api.Json, Api.Page, or Api.Found, which gives 404 for null. Service requests
    /// are work orders stamped with the caller's subject in Requester and returned only to that
    /// subject. The v2 write routes remove SerializationOptions from the body before storing it and
    /// drop null fields when its IncludeNulls is false. Searches turn the stored rows into
    /// WorkOrder models, filter them by site and type with the queryable filter's predicates, sort
    /// them by its sort columns and then page them. Statuses, types and custom fields are looked up
    /// by the work order's site or by the record type.
    /// </summary>
    public static class WorkOrderRoutes
    {
        public const string WorkOrders = "workorders";
        public const string WorkOrderId = "WorkOrderId";

        public static void MapWorkOrderRoutes(this IEndpointRouteBuilder api)
        {
            var store = Store.Shared;

            // Work orders as the edit form sends them: the work order inside is stored.
            api.MapPost("workorders/all", async (HttpRequest request) =>
                Api.Json(new JObject { ["WorkOrder"] = store.Add(WorkOrders, WorkOrderId, (JObject)(await Api.ReadBody(request))["WorkOrder"]) }));
            api.MapPut("workorders/all/{id:long}", async (long id, HttpRequest request) =>
                ForEdit(store.Update(WorkOrders, WorkOrderId, id, (JObject)(await Api.ReadBody(request))["WorkOrder"])));
            api.MapPut("workordersync", async (HttpRequest request) =>
            {
                var workOrder = (JObject)(await Api.ReadBody(request))["WorkOrderForEdit"]["WorkOrder"];
                return ForEdit(store.Update(WorkOrders, WorkOrderId, (long)workOrder[WorkOrderId], workOrder));
            });
            api.MapPost("workorders", async (HttpRequest request) => Api.Json(store.Add(WorkOrders, WorkOrderId, (JObject)await Api.ReadBody(request))));

            // The second API version writes no null fields when the body's serialization options
            // say so, and reads without them when IncludeNulls=False is asked.
            api.MapPost("v2/workorders", async (HttpRequest request) =>
            {
                var body = await Api.ReadBody(request);
                var includeNulls = IncludeNulls((JObject)body);
                return Api.Json(store.Add(WorkOrders, WorkOrderId, (JObject)body), includeNulls);
            });
            api.MapPut("v2/workorders/{id:long}", async (long id, HttpRequest request) =>
            {
                var body = (JObject)await Api.ReadBody(request);
                var includeNulls = IncludeNulls(body);
                return Api.Found(store.Update(WorkOrders, WorkOrderId, id, body), includeNulls);
            });
            api.MapGet("v2/workorders/{id:long}", (long id, HttpRequest request) =>
                Api.Found(store.Get(WorkOrders, WorkOrderId, id), Api.IncludeNulls(request)));
            api.MapPut("v2/workorders/{id:long}/originuser", async (long id, HttpRequest request) =>
                Api.Found(store.Update(WorkOrders, WorkOrderId, id, new JObject { ["OriginUser"] = await Api.ReadBody(request) })));

            // The current user's service requests: each is a work order that remembers who raised it.
            api.MapPost("myrequests", async (HttpContext context) =>
            {
                var workOrder = (JObject)(await Api.ReadBody(context.Request))["WorkOrder"];
                workOrder["Requester"] = Api.Subject(context);
                return Api.Json(new JObject { ["WorkOrder"] = store.Add(WorkOrders, WorkOrderId, workOrder) });
            });
            api.MapPut("myrequests", async (HttpContext context) =>
            {
                var workOrder = (JObject)(await Api.ReadBody(context.Request))["WorkOrder"];
                var id = (long)workOrder[WorkOrderId];
                return ForEdit(MyRequest(context, id) == null ? null : store.Update(WorkOrders, WorkOrderId, id, workOrder));
            });
            api.MapGet("myrequests/{id:long}", (long id, HttpContext context) => Api.Found(MyRequest(context, id)));

            api.MapGet("workorders/{id:long}/fullworkorder", (long id, string workOrderNo) =>
                Api.Found(store.List(WorkOrders, workOrder => (long)workOrder[WorkOrderId] == id && (string)workOrder["WorkOrderNo"] == workOrderNo).FirstOrDefault()));
            api.MapGet("workorderdownload/{id:long}", (long id, string cultureName) =>
            {
                var workOrder = store.Get(WorkOrders, WorkOrderId, id);
                return Api.Found(workOrder == null ? null : new JObject { ["WorkOrder"] = workOrder, ["CultureName"] = cultureName });
            });

            // The filter's work order fields are applied with the queryable filter's own predicates.
            api.MapPost("workorders/searches", async (HttpRequest request) => Api.Json(await Search(request)));
            api.MapPost("workorders/searchesids", async (HttpRequest request) =>
            {
                var page = await Search(request);
                page["Items"] = new JArray(page["Items"].Select(workOrder => workOrder[WorkOrderId]));
                return Api.Json(page);
            });

            // The caller may edit a work order when granted WorkOrderEdit at its site.
            api.MapGet("haswoeditpermission", (long workOrderId, HttpContext context) =>
            {
                var workOrder = store.Get(WorkOrders, WorkOrderId, workOrderId);
                return workOrder == null ? Results.NotFound() : Api.Json(UserRoutes.Grants(context).Any(grant =>
                    (string)grant["PermissionKeyType"] == nameof(PermissionKeyType.WorkOrderEdit) && (int?)grant["SiteId"] == (int?)workOrder["SiteId"]));
            });

            // Statuses, types and the edit form's data are those of the work order's site.
            api.MapGet("v2/workorders/status", (long workOrderId) => OfSite(workOrderId, "workorderstatuses", (workOrder, statuses) => statuses));
            api.MapGet("workorders/basicdatasforedit", (long id) => OfSite(id, "wotypes", (workOrder, types) =>
                new JObject { [WorkOrderId] = id, ["WoTypes"] = types }));
            api.MapGet("wotypes", (HttpRequest request) =>
                Api.Page(request, store.List("wotypes", type => PartRoutes.Equal(type, "SiteId", request.Query["siteId"]))));

            // The custom fields defined for the record type, with the work order's values when one is given.
            api.MapGet("workordercustomfields", (byte sourceTypeId, HttpRequest request) =>
            {
                // Fields sent without a value, as a missing work order id is, count as not sent.
                var workOrderId = long.TryParse(request.Query["workOrderId"], out var id) ? id : (long?)null;
                var workOrder = workOrderId.HasValue ? store.Get(WorkOrders, WorkOrderId, workOrderId.Value) : null;
                if (workOrderId.HasValue && workOrder == null)
                {
                    return Results.NotFound();
                }
                var fields = store.List("customfields", field => (byte)field["SourceTypeId"] == sourceTypeId);
                foreach (var field in fields)
                {
                    field["Value"] = workOrder?["CustomFields"]?.FirstOrDefault(value => (string)value["Name"] == (string)field["Name"])?["Value"];
                }
                return Api.Json(new JObject { [WorkOrderId] = workOrderId, ["CustomFields"] = new JArray(fields) });
            });
        }

        private static bool IncludeNulls(JObject body)
        {
            var includeNulls = (bool?)body["SerializationOptions"]?["IncludeNulls"] ?? true;
            body.Remove("SerializationOptions");
            return includeNulls;
        }

        private static IResult ForEdit(JObject workOrder)
        {
            return Api.Found(workOrder == null ? null : new JObject { ["WorkOrder"] = workOrder });
        }

        private static JObject MyRequest(HttpContext context, long id)
        {
            var workOrder = Store.Shared.Get(WorkOrders, WorkOrderId, id);
            return (string)workOrder?["Requester"] == Api.Subject(context) ? workOrder : null;
        }

        /// <summary>
        /// The page of work orders that the posted filter selects, in the order of its sort columns.
        /// </summary>
        private static async Task<JObject> Search(HttpRequest request)
        {
            var filter = (await Api.ReadBody(request)).ToObject<WorkOrderFilter>();
            var where = PredicateFilterExtensions.TruePredicate<WorkOrder>()
                .Filter(filter.Source.SiteId, nameof(WorkOrder.SiteId))
                .Filter(filter.WOType.WOTypeId, nameof(WorkOrder.WOTypeId));
            var workOrders = (IOrderedQueryable<WorkOrder>)Store.Shared.List(WorkOrders).Select(workOrder => workOrder.ToObject<WorkOrder>()).AsQueryable().Where(where);
            var firstSortApplied = false;
            for (var index = 0; index < filter.SortedColumnCount; index++)
            {
                workOrders = workOrders.FilteredOrderBy(ref firstSortApplied, filter.Source.SiteId, index, workOrder => workOrder.SiteId)
                    .FilteredOrderBy(ref firstSortApplied, filter.WOType.WOTypeId, index, workOrder => workOrder.WOTypeId);
            }
            return Api.Page(workOrders.Select(JObject.FromObject), filter.Page.PageNumber, filter.Page.PageSize);
        }

        private static IResult OfSite(long workOrderId, string kind, Func<JObject, JArray, JToken> answer)
        {
            var workOrder = Store.Shared.Get(WorkOrders, WorkOrderId, workOrderId);
            return Api.Found(workOrder == null ? null : answer(workOrder, new JArray(Store.Shared.List(kind, item => (int?)item["SiteId"] == (int?)workOrder["SiteId"]))));
        }
    }
}
