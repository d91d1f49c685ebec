/*
 * Loads the mobile profiles for one user and hides every failure from the caller: any exception or
 * missing Items yields an empty array, so the result is never null.
 */
using ALTEVEL.Web.Client.Interfaces;
using ALTEVEL.Web.Client.Services.Interfaces;
using System.Threading.Tasks;
using ALTEVEL.App.Common.Interfaces;
using ALTEVEL.App.Common.Models;

namespace ALTEVEL.Web.Client.Services
{
    public class QuickOrderEntryService : HttpClientBase, IQuickOrderEntryService
    {
        public QuickOrderEntryService(IHttpClient client, string serverAddress, IEventTrackerService eventTrackerService = null)
            : base(client, serverAddress, eventTrackerService)
        {
        }

        public async Task<MobileProfile[]> RetrieveMobileProfiles(int userId)
        {
            try
            {
                var responseItems = await Get<MobileProfileItems>("api/mobileprofile", new QueryParams
                {
                    Filters = new System.Collections.Generic.Dictionary<string, string> { { "userid", userId.ToString() } }
                });
                // If Get returns null, reading Items throws, and the catch below turns that into
                // an empty array as well.
                return responseItems.Items ?? new MobileProfile[0];
            }
            catch
            {
                return new MobileProfile[0];
            }
        }
    }
}
