using Fenrelor.App.Models;

namespace Fenrelor.App.Interfaces
{
    /// <summary>
    /// Acts on a push notification that reached the app.
    /// </summary>
    public interface INotificationActionService
    {
        void TriggerAction(PushNotification notification);
    }
}
