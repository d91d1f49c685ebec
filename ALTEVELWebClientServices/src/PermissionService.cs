/*
 * Queries permissions on the server: a GET that answers true or false for one site and permission
 * key, and a POST that sends a Permissions object and deserializes the reply into a dictionary of
 * string arrays.
 */
using ALTEVEL.Web.Client.Interfaces;
using ALTEVEL.Web.Client.Services.Interfaces;
using System.Threading.Tasks;
using ALTEVEL.App.Common.Interfaces;
using ALTEVEL.App.Common.Models;
using ALTEVEL.App.Common.Enumerations;
using Newtonsoft.Json;
using System.Net.Http;

namespace ALTEVEL.Web.Client.Services
{
    public class PermissionService : HttpClientBase, IPermissionService
    {
        public PermissionService(IHttpClient client, string serverAddress, IEventTrackerService eventTrackerService = null)
            : base(client, serverAddress, eventTrackerService)
        {
        }

        public async Task<bool> HasPermission(int? siteId, PermissionKeyType permissionKeyType)
        {            
            // A null siteId formats as an empty value, giving siteId=&permissionKeyType=..., and
            // the enum value is written through its ToString.
            var endpoint = string.Format("api/haspermission?siteId={0}&permissionKeyType={1}", siteId, permissionKeyType);
            return await Get<bool>(endpoint, null);
        }

        public async Task<System.Collections.Generic.Dictionary<string, string[]>> CheckPermission(Permissions permissions)
        {
            var response = await Post("api/checkpermission", permissions);
            return JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, string[]>>(await response.Content.ReadAsStringAsync());
        }
    }
}
