/*
 * Declares asynchronous reads of labor records, either per work order or by id.
 */
using ALTEVEL.App.Common.Models;
using System.Threading.Tasks;

namespace ALTEVEL.Web.Client.Services.Interfaces
{
    public interface ILaborService
    {
        Task<WOLabor[]> RetrieveWorkOrderLabors(long workOrderId);
        Task<WOLabor> RetrieveLabor(int laborId);
    }
}
