/*
 * Declares asynchronous calls for a user's own work requests, which are sent as WorkOrderForEdit
 * and read back as WorkOrder.
 */
using ALTEVEL.App.Common.Models;
using System.Net.Http;
using System.Threading.Tasks;

namespace ALTEVEL.Web.Client.Services.Interfaces
{
    public interface IWorkRequestService
    {
        Task<HttpResponseMessage> AddMyRequest(WorkOrderForEdit myRequest);
        Task UpdateMyRequest(WorkOrderForEdit myRequest);
        Task<WorkOrder> RetrieveMyRequest(long workOrderId);
    }
}
