/*
 * Supplies app and device details read from the Android application context. These are metadata
 * values declared for the app, the package name and version, the device identifier, and the screen
 * size in density-independent units. Nothing is cached: every property read queries the package
 * manager or display metrics again. Two properties gather all metadata keys containing a given
 * name into a dictionary keyed by lower-case platform.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Fenrelor.App.Helpers;
[assembly: Xamarin.Forms.Dependency(typeof(Fenrelor.App.Droid.Helpers.AppInfoService))]

namespace Fenrelor.App.Droid.Helpers
{
    public class AppInfoService : IAppInfoService
    {
        readonly Context _context = global::Android.App.Application.Context;

        #region Android Specific Implementation

        /// <summary>
        /// MetaData is null when the application declares no metadata, and ?. then yields null; a
        /// missing key also gives null from GetString.
        /// </summary>
        public string AeServerUrl => _context.PackageManager.GetApplicationInfo(PackageName, PackageInfoFlags.MetaData).MetaData?.GetString("AEServerUrl");

        public string EvralixOpenIdConfigUrl => _context.PackageManager.GetApplicationInfo(PackageName, PackageInfoFlags.MetaData).MetaData?.GetString("EVRALIXOpenIdConfigUrl");

        public Dictionary<string, string> EvralixClientId
        {
            get
            {
                // Here a null MetaData makes KeySet throw, since there is no ?.; keys match by
                // substring anywhere in the name, and a matching key with no dot makes the [1]
                // index throw.
                var bundle = _context.PackageManager.GetApplicationInfo(PackageName, PackageInfoFlags.MetaData).MetaData;
                var keys = bundle.KeySet();
                // Matching keys are expected as "EVRALIXClientId.<platform>"; the second dot segment,
                // lower-cased, becomes the dictionary key, so "EVRALIXClientId.Android" maps under
                // "android". Two keys that lower-case to the same platform make ToDictionary
                // throw.
                return keys.Where(x => x.Contains("EVRALIXClientId")) // get keys for EVRALIXClientId
                    .ToDictionary(x => x.Split('.')[1].ToLower(), x => bundle.GetString(x)); // create mappings for platform name and Id
            }
        }

        /// <summary>
        /// Reads the system's secure ANDROID_ID setting through the application's content resolver.
        /// </summary>
        public string DeviceId => global::Android.Provider.Settings.Secure.GetString(global::Android.App.Application.Context.ContentResolver, global::Android.Provider.Settings.Secure.AndroidId);

        public string PackageName => _context.PackageName;

        public string AppVersionName => _context.PackageManager.GetPackageInfo(_context.PackageName, 0).VersionName;

        public int AppVersionCode => _context.PackageManager.GetPackageInfo(_context.PackageName, 0).VersionCode;

        public double DeviceScreenWidth
        {
            get
            {
                var mainDisplayInfo = _context.Resources.DisplayMetrics;
                // Pixels divided by density give density-independent units: 1080 pixels at density
                // 2.625 is about 411.4.
                return mainDisplayInfo.WidthPixels / mainDisplayInfo.Density;
            }
        }

        public double DeviceScreenHeight
        {
            get
            {
                var mainDisplayInfo = _context.Resources.DisplayMetrics;
                // Same conversion for height: 2340 pixels at density 3 gives 780.
                return mainDisplayInfo.HeightPixels / mainDisplayInfo.Density;
            }
        }

        /// <summary>
        /// Unlike AeServerUrl, this read and the AzureNotificationHubName and
        /// AzureNotificationHubConnectionString reads call GetString on MetaData without ?., so
        /// they throw when the app declares no metadata.
        /// </summary>
        public string AppCenterAppSecret => _context.PackageManager.GetApplicationInfo(PackageName, PackageInfoFlags.MetaData).MetaData.GetString("AppCenterAppSecret");

        public Dictionary<string, string> EsriEncryptionKey
        {
            get
            {
                // As with EvralixClientId, a null MetaData makes KeySet throw, and a matching key
                // without a dot makes the [1] index throw.
                var bundle = _context.PackageManager.GetApplicationInfo(PackageName, PackageInfoFlags.MetaData).MetaData;
                var keys = bundle.KeySet();
                // Same key pattern as EvralixClientId: "EsriEncryptionKey.<platform>" maps under the
                // lower-cased platform segment.
                return keys.Where(x => x.Contains("EsriEncryptionKey")) // get keys for EsriEncryptionKey
                    .ToDictionary(x => x.Split('.')[1].ToLower(), x => bundle.GetString(x)); // create mappings for platform name and key
            }
        }

        public string AzureNotificationHubName => _context.PackageManager.GetApplicationInfo(PackageName, PackageInfoFlags.MetaData).MetaData.GetString("AzureNotificationHubName");

        public string AzureNotificationHubConnectionString => _context.PackageManager.GetApplicationInfo(PackageName, PackageInfoFlags.MetaData).MetaData.GetString("AzureNotificationHubConnectionString");

        #endregion Android Specific Implementation
    }
}
