/*
 * Adds, updates and reads work requests on the myrequests route: a POST that returns the raw
 * response, a PUT whose response is awaited and then dropped, and a GET by work order id.
 */
using ALTEVEL.Web.Client.Interfaces;
using ALTEVEL.Web.Client.Services.Interfaces;
using System.Net.Http;
using System.Threading.Tasks;
using ALTEVEL.App.Common.Interfaces;
using ALTEVEL.App.Common.Models;

namespace ALTEVEL.Web.Client.Services
{
    public class WorkRequestService : HttpClientBase, IWorkRequestService
    {
        private const string Endpoint = "api/myrequests";

        public WorkRequestService(IHttpClient client, string serverAddress, IEventTrackerService eventTrackerService = null)
            : base(client, serverAddress, eventTrackerService)
        {
        }

        public async Task<HttpResponseMessage> AddMyRequest(WorkOrderForEdit myRequest)
        {
            return await Post(Endpoint, myRequest);
        }

        public async Task UpdateMyRequest(WorkOrderForEdit myRequest)
        {
            // The request isn't identified in the route, and the response isn't returned, so
            // callers can't see its status.
            await Put(Endpoint, myRequest);
        }

        public async Task<WorkOrder> RetrieveMyRequest(long workOrderId)
        {
            return await Get<WorkOrder>($"api/myrequests/{workOrderId}", null);
        }
    }
}
