/*
 * Builds the Android push-notification registration record for the shared app and exposes it
 * through the Xamarin.Forms dependency service. A static Android context, set once through Init,
 * backs both the Play Services check and the device-id lookup. The Token property must be set
 * before GetDeviceInstallation is called, or that call throws.
 */
using System;

using ALTEVEL.App.Common.Models;

using Android.Content;
using Android.Gms.Common;
using Android.Provider;

using Xamarin.Forms;
using Fenrelor.App.Resources;
using Text = Fenrelor.App.Resources.Text;
using Fenrelor.App.Interfaces;
using Fenrelor.App.Droid.Dependency;

[assembly: Xamarin.Forms.Dependency(typeof(Fenrelor.App.Droid.Dependency.PushNotificationInstallationService))]

namespace Fenrelor.App.Droid.Dependency
{
    public class PushNotificationInstallationService : IPushNotificationInstallationService
    {
        /// <summary>
        /// Shared by all instances; Init must run before any member that reads it, and none of them
        /// check it for null.
        /// </summary>
        private static Context _context;
        public string Token { get; set; }

        public bool NotificationsSupported =>
            GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(_context) == ConnectionResult.Success;

        public string GetDeviceId() =>
            Settings.Secure.GetString(_context.ContentResolver, Settings.Secure.AndroidId);

        public static void Init(Context context) => _context = context;

        public DeviceInstallation GetDeviceInstallation(params string[] tags)
        {
            // Play Services is checked before the token, so an unsupported device reports that
            // cause even when no token has been set either.
            if (!NotificationsSupported)
            {
                throw new Exception(GetPlayServicesError());
            }

            if (string.IsNullOrWhiteSpace(Token))
            {
                throw new Exception(Text.Notifications_MissingToken);
            }

            DeviceInstallation installation = new DeviceInstallation()
            {
                InstallationId = GetDeviceId(),
                Platform = "gcm",
                PushChannel = Token
            };

            // Caller tags are appended after the fixed fields; a call with no tags adds none.
            installation.Tags.AddRange(tags);

            return installation;
        }

        private static string GetPlayServicesError()
        {
            // Queried again here to pick the message: a code the user cannot resolve gives the
            // generic unsupported text, a resolvable one gives the Play Services error string, and
            // success falls through to the general notification error.
            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(_context);

            if (resultCode != ConnectionResult.Success)
            {
                if (!GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                {
                    return Text.DeviceNotSupported;
                }

                return GoogleApiAvailability.Instance.GetErrorString(resultCode);
            }

            return Text.Notifications_GeneralError;
        }
    }
}
