/*
 * Declares asynchronous operations on a work order's equipment usages, which are modelled as
 * WOToolCrib records.
 */
using ALTEVEL.App.Common.Models;
using System.Threading.Tasks;

namespace ALTEVEL.Web.Client.Services.Interfaces
{
    public interface IEquipmentService
    {
        Task<WOToolCrib[]> RetrieveWorkOrderEquipmentUsages(long workOrderId);
        
        Task<WOToolCrib> AddEquipmentUsage(long workOrderId, WOToolCrib equipment);

        /// <summary>
        /// Deletion reports its outcome as a bool and does not return a record.
        /// </summary>
        Task<bool> DeleteEquipmentUsage(long woToolCribId);

        Task<WOToolCrib> UpdateEquipmentUsage(long workOrderId, long woToolCribId, WOToolCrib equipment);
    }
}
