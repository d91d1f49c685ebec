/*
 * Declares asynchronous user operations keyed by a subject id string: upsert, update and a
 * lightweight read.
 */
using System.Threading.Tasks;
using ALTEVEL.App.Common.Models;

namespace ALTEVEL.Web.Client.Services.Interfaces
{
    public interface IUserService
    {
        Task<UserDomainModel> UpsertUser(string subId, V2User userData);
        Task<UserDomainModel> UpdateUser(string subId, V2User userData);
        Task<UserLite> GetUser(string subId);
    }
}
