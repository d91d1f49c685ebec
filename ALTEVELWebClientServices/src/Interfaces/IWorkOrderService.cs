/*
 * Declares the asynchronous contract for work orders and their child records. It covers creating,
 * reading, updating and syncing work orders, and handling their parts, labor, equipment, media,
 * custom fields, statuses and meter readings. Several write methods return the raw
 * HttpResponseMessage, so callers read the status and body themselves, while others return a
 * model. Older methods sit beside V2 variants that use WorkOrderV2 or paged results.
 */
using ALTEVEL.App.Common.Models;
using ALTEVEL.Domain.QueryableFilter.Filters.WorkOrderFilter;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace ALTEVEL.Web.Client.Services.Interfaces
{
    public interface IWorkOrderService
    {
        Task<WorkOrderForEdit> AddWorkOrder(WorkOrderForEdit workOrder);
        Task<WorkOrderV2> AddWorkOrderV2(WorkOrderV2 workOrder);
        Task<HttpResponseMessage> AddWoParts(long workOrderId, WOPart[] parts);
        Task<HttpResponseMessage> AddWoLabors(long workOrderId, WOLabor[] labors);
        /// <summary>
        /// Unlike the overload above, this one takes no work order id and returns labor records
        /// instead of the response.
        /// </summary>
        Task<WOLabor[]> AddWoLabors(WOLabor[] labors);
        Task<WOToolCrib[]> AddWoEquipment(WOToolCrib[] equipment);
        Task<HttpResponseMessage> AddWoLabor(long workOrderId, WOLabor labor);
        Task<HttpResponseMessage> UpdateWoLabor(long workOrderId, WOLabor labor);
        Task<HttpResponseMessage> DeleteWoLabor(WOLabor labor);
        Task<WorkOrderV2> UpdateWorkOrderV2(long workOrderId, WorkOrderV2 workOrder);
        Task<WorkOrder> CreateWorkOrder(WorkOrder workOrder);
        Task<WorkOrder> RetrieveWorkOrderV2(long workOrderId);
        Task<WorkOrderForEdit> UpdateWorkOrder(long workOrderId, WorkOrderForEdit workOrder);
        /// <summary>
        /// Sync and download calls also take a culture name.
        /// </summary>
        Task<HttpResponseMessage> SyncDataForWorkOrder(WorkOrderForSync content, string cultureName);
        Task<WorkOrderForDownload> RetrieveWorkOrderForDownload(long workOrderId, string cultureName);
        /// <summary>
        /// Location, asset and site ids are passed as strings, while the work order and work
        /// category ids are nullable.
        /// </summary>
        Task<WorkOrderCustomFields> RetrieveWorkOrderCustomFields(byte sourceTypeId, long? workOrderId, int? workCategoryId, string locationIds, string assetIds, string siteIds);
        Task<WorkOrder> RetrieveFullWorkOrder(long workOrderId, string workOrderNo, string cultureName, int maxRelatingRecordCount);
        Task<bool> HasWOEditPermission(long workOrderId, byte? woStatusCategory);
        Task<List<WOPart>> RetrieveWorkOrderParts(long workOrderId);
        Task<PageGenericityModel<WOPart>> RetrieveWorkOrderPartsV2(long workOrderId, int pageNumber, int pageSize);
        Task<HttpResponseMessage> ReturnWoPart(long workOrderId, WOPart woPart);
        Task<PageGenericityModel<WoTypeDomainModel>> RetrieveWoTypes(int pageNumber, int pageSize, int? siteId = null);
        Task<PageGenericityModel<WorkOrder>> RetrieveWorkOrders(WorkOrderFilter workOrderFilter);
        /// <summary>
        /// This method shares its filter type with RetrieveWorkOrders, but it pages plain ints
        /// instead of work orders.
        /// </summary>
        Task<PageGenericityModel<int>> CheckWorkOrdersById(WorkOrderFilter workOrderFilter);
        Task<HttpResponseMessage> CreateWorkOrderMedia(long workOrderId, List<Medium> media);
        Task<HttpResponseMessage> UpdateWorkOrderOriginUser(long workOrderId, OriginUserInfo originUserInfo);
        Task<WorkOrderStatuses> RetrieveWorkOrderStatuses(long workOrderId);
        Task<WorkOrderBasicDatas> RetrieveWorkBasicDatas(long workOrderId);
        /// <summary>
        /// Page number and size default to null, so callers may omit them.
        /// </summary>
        Task<PageGenericityModel<MeterReading>> RetrieveWorkOrderMeterReadingsV2(long workOrderId, int? pageNumber = null, int? pageSize = null);
    }
}
