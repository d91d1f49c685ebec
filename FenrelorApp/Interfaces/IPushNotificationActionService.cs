using System;
using Fenrelor.App.Models;

namespace Fenrelor.App.Interfaces
{
    /// <summary>
    /// Tells subscribers about the push notifications acted on.
    /// </summary>
    public interface IPushNotificationActionService
    {
        event EventHandler<PushNotification> ActionTriggered;
    }
}
