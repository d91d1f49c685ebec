using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Fenrelor.App.Helpers;

namespace Fenrelor.App.Common
{
    /// <summary>
    /// Compares the app's version with the current version that the web API gives for the site.
    /// </summary>
    public static class AppVersionUtil
    {
        /// <summary>
        /// Relative to the server address in the app's settings (IAppInfoService.AeServerUrl).
        /// </summary>
        public static string VersionApiUrl { get; set; } = $"api/sites//{Global.FmsCoreKey}/appversion";

        /// <summary>
        /// True when the given version is the site's current version or newer.
        /// </summary>
        public static async Task<bool> IsAppUptoDate(string version)
        {
            using (var client = new HttpClient { BaseAddress = new Uri(DependencyService.Get<IAppInfoService>().AeServerUrl) })
            {
                var currentVersion = await client.GetStringAsync(VersionApiUrl);
                return Version.Parse(version) >= Version.Parse(currentVersion);
            }
        }
    }
}
