/*
 * Declares one asynchronous call that returns the mobile profiles for a given user id.
 */
using ALTEVEL.App.Common.Models;
using System.Threading.Tasks;

namespace ALTEVEL.Web.Client.Services.Interfaces
{
   public interface IQuickOrderEntryService
    {
        Task<MobileProfile[]> RetrieveMobileProfiles(int userId);
    }
}
