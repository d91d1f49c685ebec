using System.IO;
using Newtonsoft.Json;

namespace Fenrelor.App.Common
{
    /// <summary>
    /// The settings shipped with the app in appsettings.json, read once on first use.
    /// </summary>
    public class AppSettings
    {
        private static AppSettings _instance;

        public static AppSettings Instance => _instance ?? (_instance = Load());

        /// <summary>
        /// Site that the version check asks for in place of the core site; empty for the core site.
        /// </summary>
        public string NpSite { get; set; }

        public string AppCenterDeploymentKeyAndroid { get; set; }

        /// <summary>
        /// Text rather than a flag, so the reader decides what a malformed value means.
        /// </summary>
        public string IsscheduleSyncJobsWorkerEnabled { get; set; }

        private static AppSettings Load()
        {
            using (var stream = typeof(AppSettings).Assembly.GetManifestResourceStream("Fenrelor.App.appsettings.json"))
            using (var reader = new StreamReader(stream))
            {
                return JsonConvert.DeserializeObject<AppSettings>(reader.ReadToEnd());
            }
        }
    }
}
