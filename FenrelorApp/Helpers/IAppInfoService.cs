using System.Collections.Generic;

namespace Fenrelor.App.Helpers
{
    /// <summary>
    /// The app's build-time settings and the device and package details the platform reports.
    /// </summary>
    public interface IAppInfoService
    {
        string AeServerUrl { get; }

        string EvralixOpenIdConfigUrl { get; }

        /// <summary>
        /// Client ids keyed by lower-case platform name.
        /// </summary>
        Dictionary<string, string> EvralixClientId { get; }

        string DeviceId { get; }

        string PackageName { get; }

        string AppVersionName { get; }

        int AppVersionCode { get; }

        double DeviceScreenWidth { get; }

        double DeviceScreenHeight { get; }

        string AppCenterAppSecret { get; }

        /// <summary>
        /// Encryption keys keyed by lower-case platform name.
        /// </summary>
        Dictionary<string, string> EsriEncryptionKey { get; }

        string AzureNotificationHubName { get; }

        string AzureNotificationHubConnectionString { get; }
    }
}
