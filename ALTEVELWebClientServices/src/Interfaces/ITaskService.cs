/*
 * Declares asynchronous reads and updates of work order tasks.
 */
using ALTEVEL.App.Common.Models;
using System.Threading.Tasks;

namespace ALTEVEL.Web.Client.Services.Interfaces
{
    public interface ITaskService
    {
        Task<WOTask[]> RetrieveWorkOrderTasks(long workOrderId);

        Task<WOTask> RetrieveTask(int taskId);

        /// <summary>
        /// An update needs both the work order id and the task id.
        /// </summary>
        Task<WOTask> UpdateTask(int woId, int taskId, WOTask task);
    }
}
