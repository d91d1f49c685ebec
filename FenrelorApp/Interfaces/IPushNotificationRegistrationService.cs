using System.Threading.Tasks;

namespace Fenrelor.App.Interfaces
{
    /// <summary>
    /// Registers the device with the web API for push notifications.
    /// </summary>
    public interface IPushNotificationRegistrationService
    {
        Task InstallDeviceAsync();
    }
}
