using ALTEVEL.App.Common.Models;

namespace Fenrelor.App.Interfaces
{
    /// <summary>
    /// The device's side of push notifications: its id, its token and its installation.
    /// </summary>
    public interface IPushNotificationInstallationService
    {
        string Token { get; set; }

        bool NotificationsSupported { get; }

        string GetDeviceId();

        DeviceInstallation GetDeviceInstallation(params string[] tags);
    }
}
