// Stand-in for the product's web API: the tasks, parts, labour, equipment, media and meter readings
// of work orders, over the store's "wotasks", "woparts", "wolabors", "wotoolcribs", "media" and
// "meterreadings"; each item holds its WorkOrderId.
using Newtonsoft.Json.Linq;

namespace WebApi.Stub
{
    public static class WorkOrderItemRoutes
    {
        public static void MapWorkOrderItemRoutes(this IEndpointRouteBuilder api)
        {
            var store = Store.Shared;

            api.MapGet("workorders/{id:long}/wotasks", (long id) => Api.Found(Items(id, "wotasks")));
            api.MapGet("tasks/{taskId:long}", (long taskId) => Api.Found(store.Get("wotasks", "TaskId", taskId)));
            api.MapPut("workorders/{id:long}/wotasks/{taskId:long}", async (long id, long taskId, HttpRequest request) =>
                Api.Found(Update(id, "wotasks", "TaskId", taskId, await Api.ReadBody(request))));

            api.MapGet("workorders/{id:long}/woparts", (long id) => Api.Found(Items(id, "woparts")));
            api.MapGet("v2/workorders/{id:long}/woparts", (long id, HttpRequest request) =>
                Items(id, "woparts") is JArray parts ? Api.Page(request, parts.Children<JObject>()) : Results.NotFound());
            api.MapPut("workorders/{id:long}/woparts", async (long id, HttpRequest request) =>
                Api.Found(Add(id, "woparts", "WOPartId", await Api.ReadBody(request))));
            // A returned part leaves the work order.
            api.MapPost("workorders/{id:long}/woparts/return", async (long id, HttpRequest request) =>
            {
                var woPartId = (long)(await Api.ReadBody(request))["WOPartId"];
                var part = store.Get("woparts", "WOPartId", woPartId);
                return (long?)part?["WorkOrderId"] == id && store.Remove("woparts", "WOPartId", woPartId) ? Results.Ok() : Results.NotFound();
            });

            api.MapPut("workorders/{id:long}/wolabors", async (long id, HttpRequest request) =>
                Api.Found(Add(id, "wolabors", "WOLaborId", await Api.ReadBody(request))));
            api.MapPost("workorders/{id:long}/wolabors", async (long id, HttpRequest request) =>
                Api.Found(Add(id, "wolabors", "WOLaborId", await Api.ReadBody(request))?.First));
            api.MapPut("workorders/{id:long}/wolabors/{laborId:long}", async (long id, long laborId, HttpRequest request) =>
                Api.Found(Update(id, "wolabors", "WOLaborId", laborId, await Api.ReadBody(request))));
            api.MapDelete("wolabors/{laborId:long}", (long laborId) =>
                store.Remove("wolabors", "WOLaborId", laborId) ? Results.Ok() : Results.NotFound());
            api.MapPost("v2/wolabors", async (HttpRequest request) =>
                AddEach((JArray)await Api.ReadBody(request), "wolabors", "WOLaborId"));
            api.MapPost("v2/wotoolcribs", async (HttpRequest request) =>
                AddEach((JArray)await Api.ReadBody(request), "wotoolcribs", "WOToolCribId"));

            api.MapGet("workorders/{id:long}/media", (long id) => Api.Found(Items(id, "media")));
            api.MapPost("workorders/{id:long}/media", async (long id, HttpRequest request) =>
                Api.Found(Add(id, "media", "MediumId", await Api.ReadBody(request))));

            api.MapGet("v2/workorders/{id:long}/meterreadings", (long id, HttpRequest request) =>
                Items(id, "meterreadings") is JArray readings ? Api.Page(request, readings.Children<JObject>()) : Results.NotFound());
        }

        /// <summary>
        /// The items of the work order, or null when there is no such work order.
        /// </summary>
        private static JArray Items(long workOrderId, string kind)
        {
            return Store.Shared.Get(WorkOrderRoutes.WorkOrders, WorkOrderRoutes.WorkOrderId, workOrderId) == null
                ? null
                : new JArray(Store.Shared.List(kind, item => (long)item[WorkOrderRoutes.WorkOrderId] == workOrderId));
        }

        /// <summary>
        /// Adds one item or an array of items to the work order; null when there is no such work order.
        /// </summary>
        private static JArray Add(long workOrderId, string kind, string idName, JToken body)
        {
            if (Items(workOrderId, kind) == null)
            {
                return null;
            }
            var items = body as JArray ?? new JArray(body);
            return new JArray(items.Children<JObject>().Select(item =>
            {
                item[WorkOrderRoutes.WorkOrderId] = workOrderId;
                return Store.Shared.Add(kind, idName, item);
            }));
        }

        /// <summary>
        /// Adds items that each carry their own work order id; not found when one of those is unknown.
        /// </summary>
        private static IResult AddEach(JArray items, string kind, string idName)
        {
            if (items.Any(item => Store.Shared.Get(WorkOrderRoutes.WorkOrders, WorkOrderRoutes.WorkOrderId, (long)item[WorkOrderRoutes.WorkOrderId]) == null))
            {
                return Results.NotFound();
            }
            return Api.Json(new JArray(items.Children<JObject>().Select(item => Store.Shared.Add(kind, idName, item))));
        }

        /// <summary>
        /// Updates an item of the work order; null when either is unknown or the item is another's.
        /// </summary>
        private static JObject Update(long workOrderId, string kind, string idName, long id, JToken changes)
        {
            var item = Store.Shared.Get(kind, idName, id);
            if ((long?)item?[WorkOrderRoutes.WorkOrderId] != workOrderId)
            {
                return null;
            }
            changes[WorkOrderRoutes.WorkOrderId] = workOrderId;
            return Store.Shared.Update(kind, idName, id, (JObject)changes);
        }
    }
}
