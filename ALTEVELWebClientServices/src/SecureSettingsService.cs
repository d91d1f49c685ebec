/*
 * Fetches the list of secure settings with one GET on a fixed route and returns whatever the
 * inherited Get deserializes.
 */
using ALTEVEL.Web.Client.Interfaces;
using ALTEVEL.Web.Client.Services.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;
using ALTEVEL.App.Common.Models;
using ALTEVEL.App.Common.Interfaces;

namespace ALTEVEL.Web.Client.Services
{
    public class SecureSettingsService : HttpClientBase, ISecureSettingsService
    {
        public SecureSettingsService(IHttpClient client, string serverAddress, IEventTrackerService eventTrackerService = null)
            : base(client, serverAddress, eventTrackerService)
        {
        }

        public async Task<List<SecureSetting>> RetrieveSecureSettings()
        {
            // Null query parameters mean no filters or paging are supplied.
            return await Get<List<SecureSetting>>("api/securesettings", null);
        }
    }
}
