/*
 * Creates, updates and reads users on a versioned users route keyed by a subject id string. Upsert
 * and update both PUT the same V2User body and differ only in the route suffix; each deserializes
 * the reply into a UserDomainModel, while GetUser returns a UserLite.
 */
using System.Net.Http;
using System.Threading.Tasks;
using ALTEVEL.App.Common.Interfaces;
using ALTEVEL.App.Common.Models;
using ALTEVEL.Web.Client.Interfaces;
using ALTEVEL.Web.Client.Services.Interfaces;
using Newtonsoft.Json;

namespace ALTEVEL.Web.Client.Services
{
    /// <inheritdoc cref="IUserService"/>    
    public class UserService : HttpClientBase, IUserService
    {
        /// <summary>
        /// Every route in this class starts with this prefix, followed by the subId.
        /// </summary>
        private const string Endpoint = "api/v2/users";

        public UserService(IHttpClient client, string serverAddress, IEventTrackerService eventTrackerService = null)
            : base(client, serverAddress, eventTrackerService)
        {
        }

        public async Task<UserDomainModel> UpsertUser(string subId, V2User userData)
        {
            var response = await Put($"{Endpoint}/{subId}/upsert", userData);
            return JsonConvert.DeserializeObject<UserDomainModel>(await response.Content.ReadAsStringAsync());
        }

        public async Task<UserDomainModel> UpdateUser(string subId, V2User userData)
        {
            var response = await Put($"{Endpoint}/{subId}/update", userData);
            return JsonConvert.DeserializeObject<UserDomainModel>(await response.Content.ReadAsStringAsync());
        }

        public async Task<UserLite> GetUser(string subId)
        {
            // subId is interpolated into the path as given.
            return await Get<UserLite>($"{Endpoint}/{subId}", null);
        }
    }
}
