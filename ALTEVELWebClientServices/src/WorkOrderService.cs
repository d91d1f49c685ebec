/*
 * Wraps the server's work order routes: creating, updating, syncing and reading work orders and
 * their labor, parts, equipment, media, custom fields, types, statuses and meter readings. Each
 * method builds a route, and optionally a QueryParams object, then calls the inherited Get, Post,
 * Put or Delete. Methods that return a model read the reply body and deserialize it with Json.NET;
 * the others hand back the raw HttpResponseMessage. Several methods change the object passed in
 * before sending it, so callers see those edits afterwards.
 */
using ALTEVEL.Domain.QueryableFilter;
using ALTEVEL.Web.Client.Interfaces;
using ALTEVEL.Web.Client.Services.Interfaces;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using ALTEVEL.App.Common.Interfaces;
using ALTEVEL.App.Common.Models;
using ALTEVEL.App.Common.JsonConverters;
using ALTEVEL.Domain.QueryableFilter.Filters.WorkOrderFilter;
using Newtonsoft.Json;

namespace ALTEVEL.Web.Client.Services
{
    public class WorkOrderService : HttpClientBase, IWorkOrderService
    {
        /// <summary>
        /// Base route for most calls, though AddWorkOrder, RetrieveWorkOrders, CheckWorkOrdersById,
        /// CreateWorkOrderMedia and RetrieveWorkBasicDatas spell the same prefix out literally, so
        /// editing this constant doesn't move them.
        /// </summary>
        private const string Endpoint = "api/workorders";
        private const string CustomFieldsEndpoint = "api/workordercustomfields";

        public WorkOrderService(IHttpClient client, string serverAddress, IEventTrackerService eventTrackerService = null)
            : base(client, serverAddress, eventTrackerService)
        {
        }

        public async Task<WorkOrderForEdit> UpdateWorkOrder(long workOrderId, WorkOrderForEdit workOrder)
        {
            // Only the upload gets the WebDateTimeConverter; the reply is deserialized with
            // default Json.NET settings.
            var response = await Put($"{Endpoint}/all/{workOrderId}", workOrder, new[] { new WebDateTimeConverter() });
            return JsonConvert.DeserializeObject<WorkOrderForEdit>(await response.Content.ReadAsStringAsync());
        }

        public async Task<WorkOrderForEdit> AddWorkOrder(WorkOrderForEdit workOrder)
        {
            var response = await Post("api/workorders/all", workOrder, new[] { new WebDateTimeConverter() });
            return JsonConvert.DeserializeObject<WorkOrderForEdit>(await response.Content.ReadAsStringAsync());
        }

        public async Task<WorkOrderV2> AddWorkOrderV2(WorkOrderV2 workOrder)
        {
            // A null model is still posted; otherwise IncludeNulls is switched off on the caller's
            // own object, and it stays set after the call.
            if (workOrder != null)
            {
                workOrder.SerializationOptions = new SerializationOptions
                {
                    IncludeNulls = false
                };
            }            
            var response = await Post("api/v2/workorders", workOrder);
            return JsonConvert.DeserializeObject<WorkOrderV2>(await response.Content.ReadAsStringAsync());
        }

        public async Task<WorkOrderV2> UpdateWorkOrderV2(long workOrderId, WorkOrderV2 workOrder)
        {
            if (workOrder != null)
            {
                workOrder.SerializationOptions = new SerializationOptions
                {
                    IncludeNulls = false
                };
            }            
            // Uses the same null handling and IncludeNulls change as AddWorkOrderV2, with the id
            // placed in the route.
            var response = await Put(string.Format("api/v2/workorders/{0}", workOrderId), workOrder);
            return JsonConvert.DeserializeObject<WorkOrderV2>(await response.Content.ReadAsStringAsync());
        }

        public async Task<HttpResponseMessage> AddWoParts(long workOrderId, WOPart[] parts)
        {
            // Parts are sent with PUT on the parts collection and the raw response is returned, so
            // any status check is left to the caller.
            return await Put($"{Endpoint}/{workOrderId}/woparts", parts);
        }

        public async Task<HttpResponseMessage> AddWoLabors(long workOrderId, WOLabor[] labors)
        {
            // This overload PUTs labor under one work order's route; the overload further down
            // POSTs to a v2 route with no work order id.
            return await Put($"{Endpoint}/{workOrderId}/wolabors", labors);
        }

        public async Task<HttpResponseMessage> AddWoLabor(long workOrderId, WOLabor labor)
        {
            // Adds a single labor record with POST, while UpdateWoLabor uses PUT with the labor id
            // in the route.
            return await Post($"{Endpoint}/{workOrderId}/wolabors", labor);
        }

        public async Task<HttpResponseMessage> UpdateWoLabor(long workOrderId, WOLabor labor)
        {
            // labor.WOLaborId is read to build the route, so a null labor throws before any
            // request is made.
            return await Put($"{Endpoint}/{workOrderId}/wolabors/{labor.WOLaborId}", labor);
        }

        public async Task<HttpResponseMessage> DeleteWoLabor(WOLabor labor)
        {
            // The delete route isn't nested under a work order; only the labor id is used.
            return await Delete($"api/wolabors/{labor.WOLaborId}");
        }

        public async Task<WOLabor[]> AddWoLabors(WOLabor[] labors)
        {
            // Each labour record carries its own work order id.
            var response = await Post("api/v2/wolabors", labors);
            return JsonConvert.DeserializeObject<WOLabor[]>(await response.Content.ReadAsStringAsync());
        }

        public async Task<WOToolCrib[]> AddWoEquipment(WOToolCrib[] equipment)
        {
            // Follows the same pattern as the labor batch: one POST for all records, with the
            // reply deserialized into an array.
            var response = await Post("api/v2/wotoolcribs", equipment);
            return JsonConvert.DeserializeObject<WOToolCrib[]>(await response.Content.ReadAsStringAsync());
        }

        public async Task<WorkOrder> CreateWorkOrder(WorkOrder workOrder)
        {
            // Posts straight to the base route, unlike AddWorkOrder, which posts a
            // WorkOrderForEdit to the all route.
            var response = await Post(Endpoint, workOrder);
            return JsonConvert.DeserializeObject<WorkOrder>(await response.Content.ReadAsStringAsync());
        }

        public async Task<HttpResponseMessage> SyncDataForWorkOrder(WorkOrderForSync content, string cultureName)
        {
            // Every custom field without an index gets 0 before sending; for example, indexes
            // null, 2, null become 0, 2, 0. This edits the caller's object, and a null content,
            // WorkOrderForEdit, WorkOrder or CustomFields throws.
            foreach (var customField in content.WorkOrderForEdit.WorkOrder.CustomFields)
            {
                if (!customField.FieldIndex.HasValue)
                {
                    customField.FieldIndex = 0;
                }
            }
            // cultureName is placed in the query string as given.
            return await Put($"api/workordersync/?cultureName={cultureName}", content);
        }

        public async Task<WorkOrderForDownload> RetrieveWorkOrderForDownload(long workOrderId, string cultureName)
        {            
            // The id goes in the path and cultureName in the query string; no QueryParams is
            // passed.
            return await Get<WorkOrderForDownload>($"api/workorderdownload/{workOrderId}?cultureName={cultureName}", null);
        }

        public async Task<WorkOrder> RetrieveWorkOrderV2(long workOrderId)
        {
            var queryParams = new QueryParams { Filters = new System.Collections.Generic.Dictionary<string, string>() };
            // IncludeNulls=False is added as a filter, matching the flag AddWorkOrderV2 sets on
            // the model it sends.
            queryParams.Filters.Add("IncludeNulls", bool.FalseString);
            var url = string.Format("api/v2/workorders/{0}", workOrderId);
            return await Get<WorkOrder>(url, queryParams);
        }

        public async Task<WorkOrder> RetrieveFullWorkOrder(long workOrderId, string workOrderNo,
            string cultureName = "en-US", int maxRelatingRecordCount = 10)
        {
            // Defaults are culture en-US and 10 related records; all three filters are always
            // added, and workOrderNo may be null.
            return await Get<WorkOrder>($"{Endpoint}/{workOrderId}/fullworkorder", new QueryParams
            {
                Filters = new System.Collections.Generic.Dictionary<string, string>
                {
                    {"workOrderNo", workOrderNo},
                    {"cultureName", cultureName},
                    {"maxRelatingRecordCount", maxRelatingRecordCount.ToString()}
                }
            });
        }

        public async Task<PageGenericityModel<WorkOrder>> RetrieveWorkOrders(WorkOrderFilter workOrderFilter)
        {
            var uri = "api/workorders/searches";
            // The whole filter object goes in the POST body rather than in the query string.
            var response = await Post(uri, workOrderFilter);
            var responseString = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<PageGenericityModel<WorkOrder>>(responseString);
        }

        public async Task<PageGenericityModel<int>> CheckWorkOrdersById(WorkOrderFilter workOrderFilter)
        {
            var uri = "api/workorders/searchesids";
            // Uses the same filter and flow as RetrieveWorkOrders, but the page holds only work
            // order ids as ints.
            var response = await Post(uri, workOrderFilter);
            var responseString = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<PageGenericityModel<int>>(responseString);
        }

        public async Task<bool> HasWOEditPermission(long workOrderId, byte? woStatusCategory)
        {            
            // A null woStatusCategory formats as an empty value in the query string.
            var endpoint = string.Format("api/haswoeditpermission?workOrderId={0}&woStatusCategory={1}", workOrderId, woStatusCategory);
            return await Get<bool>(endpoint, null);
        }

        public async Task<System.Collections.Generic.List<Medium>> RetrieveWorkOrderMediums(long workOrderId)
        {
            return await Get<System.Collections.Generic.List<Medium>>($"{Endpoint}/{workOrderId}/media", null);
        }

        public async Task<System.Collections.Generic.List<WOPart>> RetrieveWorkOrderParts(long workOrderId)
        {
            return await Get<System.Collections.Generic.List<WOPart>>($"{Endpoint}/{workOrderId}/woparts", null);
        }

        public async Task<PageGenericityModel<WOPart>> RetrieveWorkOrderPartsV2(long workOrderId, int pageNumber, int pageSize)
        {
            // Paging and two fixed filters are sent: the same delimiter string as IAssetService's
            // pathDelimiter default, and IncludeNulls=False.
            var queryParams = new QueryParams { Filters = new System.Collections.Generic.Dictionary<string, string>(), 
                Page = new Page { PageNumber = pageNumber, PageSize = pageSize }};
            queryParams.Filters.Add("delimiter", "~|~");
            queryParams.Filters.Add("IncludeNulls", bool.FalseString);
            var url = string.Format("api/V2/workorders/{0}/woparts", workOrderId);
            return await Get<PageGenericityModel<WOPart>>(url, queryParams);
        }

        public async Task<HttpResponseMessage> ReturnWoPart(long workOrderId, WOPart woPart)
        {
            return await Post($"{Endpoint}/{workOrderId}/woparts/return", woPart);
        }

        public async Task<WorkOrderCustomFields> RetrieveWorkOrderCustomFields(byte sourceTypeId, long? workOrderId = null,
            int? workCategoryId = null, string locationIds = null, string assetIds = null, string siteIds = null)
        {
            // Every key is added even when its value is null; for example, passing only
            // sourceTypeId 1 yields sourceTypeId "1" plus five keys with null values.
            var queryParams = new QueryParams { Filters = new System.Collections.Generic.Dictionary<string, string>() };
            queryParams.Filters.Add("sourceTypeId", sourceTypeId.ToString());
            queryParams.Filters.Add("workOrderId", workOrderId?.ToString());
            queryParams.Filters.Add("workCategoryId", workCategoryId?.ToString());
            queryParams.Filters.Add("locationIds", locationIds);
            queryParams.Filters.Add("assetIds", assetIds);
            queryParams.Filters.Add("siteIds", siteIds);
            return await Get<WorkOrderCustomFields>(CustomFieldsEndpoint, queryParams);
        }

        public async Task<PageGenericityModel<WoTypeDomainModel>> RetrieveWoTypes(int pageNumber, int pageSize, int? siteId = null)
        {
            var queryParams = new QueryParams
            {
                Filters = new System.Collections.Generic.Dictionary<string, string>(),
                Page = new Page { PageNumber = pageNumber, PageSize = pageSize }
            };

            // siteId is added only when it has a value, while paging is always sent.
            if (siteId.HasValue)
            {
                queryParams.Filters.Add("siteId", siteId.ToString());
            }                       

            var url = $"api/wotypes";

            return await Get<PageGenericityModel<WoTypeDomainModel>>(url, queryParams);
        }

        public async Task<HttpResponseMessage> CreateWorkOrderMedia(long workOrderId, List<Medium> media)
        {
            var endpoint = string.Format("api/workorders/{0}/media", workOrderId);
            // The list is copied into an array for the body, so a null list throws here.
            return await Post(endpoint, media.ToArray());
        }

        public async Task<HttpResponseMessage> UpdateWorkOrderOriginUser(long workOrderId, OriginUserInfo originUserInfo)
        {
            var endpoint = string.Format("api/v2/workorders/{0}/originuser", workOrderId);
            return await Put(endpoint, originUserInfo);
        }

        public async Task<WorkOrderStatuses> RetrieveWorkOrderStatuses(long workOrderId)
        {
            var endpoint = string.Format("api/v2/workorders/status?workOrderId={0}", workOrderId);
            // The route returns an array and only its first element is used; an empty array throws
            // IndexOutOfRangeException and a null reply throws NullReferenceException.
            var response = await Get<WorkOrderStatuses[]>(endpoint, null);
            return response[0];
        }

        public async Task<WorkOrderBasicDatas> RetrieveWorkBasicDatas(long workOrderId)
        {
            // The id goes in the query string rather than in the path.
            return await Get<WorkOrderBasicDatas>(string.Format("api/workorders/basicdatasforedit?id={0}", workOrderId), null);
        }

        public async Task<PageGenericityModel<MeterReading>> RetrieveWorkOrderMeterReadingsV2(long workOrderId, int? pageNumber = null,
            int? pageSize = null)
        {
            // Paging is sent only when both values are given; pageNumber 2 with pageSize null
            // sends no QueryParams at all.
            QueryParams queryParams = null;
            if (pageNumber.HasValue && pageSize.HasValue)
            {
                queryParams = new QueryParams
                {
                    Filters = new System.Collections.Generic.Dictionary<string, string>(),
                    Page = new Page { PageNumber = pageNumber.Value, PageSize = pageSize.Value }
                };
            }
            var url = string.Format("api/V2/workorders/{0}/meterreadings", workOrderId);
            return await Get<PageGenericityModel<MeterReading>>(url, queryParams);
        }
    }
}
