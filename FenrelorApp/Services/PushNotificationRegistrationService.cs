using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using Fenrelor.App.Helpers;
using Fenrelor.App.Interfaces;

namespace Fenrelor.App.Services
{
    public class PushNotificationRegistrationService : IPushNotificationRegistrationService
    {
        private const string InstallationsApiUrl = "api/notifications/installations";

        /// <summary>
        /// Sends the device's installation to the web API at the server address in the app's
        /// settings. Fails when the device cannot give one or the web API refuses it.
        /// </summary>
        public async Task InstallDeviceAsync()
        {
            var installation = DependencyService.Get<IPushNotificationInstallationService>().GetDeviceInstallation();
            using (var client = new HttpClient { BaseAddress = new Uri(DependencyService.Get<IAppInfoService>().AeServerUrl) })
            using (var content = new StringContent(JsonConvert.SerializeObject(installation), Encoding.UTF8, "application/json"))
            {
                var response = await client.PutAsync(InstallationsApiUrl, content);
                response.EnsureSuccessStatusCode();
            }
        }
    }
}
