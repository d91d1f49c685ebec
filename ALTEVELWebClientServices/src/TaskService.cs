/*
 * Reads and updates work order tasks. Reads go through the inherited Get, while UpdateTask sends
 * the task with Put and deserializes the JSON reply itself.
 */
using ALTEVEL.Web.Client.Interfaces;
using ALTEVEL.Web.Client.Services.Interfaces;
using System.Threading.Tasks;
using ALTEVEL.App.Common.Models;
using Newtonsoft.Json;
using ALTEVEL.App.Common.Interfaces;

namespace ALTEVEL.Web.Client.Services
{
    public class TaskService : HttpClientBase, ITaskService
    {
        public TaskService(IHttpClient client, string serverAddress, IEventTrackerService eventTrackerService = null)
            : base(client, serverAddress, eventTrackerService)
        {
        }

        public async Task<WOTask[]> RetrieveWorkOrderTasks(long workOrderId)
        {
            // Lists the tasks of a work order through a route nested under that work order,
            // whereas RetrieveTask addresses a task by its id alone.
            return await Get<WOTask[]>(string.Format("api/workorders/{0}/wotasks", workOrderId), null);
        }

        public async Task<WOTask> RetrieveTask(int taskId)
        {
            return await Get<WOTask>(string.Format("api/tasks/{0}", taskId), null);
        }

        public async Task<WOTask> UpdateTask(int woId, int taskId, WOTask task)
        {
            // Both ids go into the route, and the reply body is deserialized without a status
            // check.
            var response = await Put(string.Format("api/workorders/{0}/wotasks/{1}", woId, taskId), task);
            return JsonConvert.DeserializeObject<WOTask>(await response.Content.ReadAsStringAsync());
        }
    }
}
