/*
 * Hands each notification given to TriggerAction to every ActionTriggered subscriber on the
 * calling thread; with no subscribers it is dropped.
 */
using System;
using Fenrelor.App.Interfaces;
using Fenrelor.App.Models;

namespace Fenrelor.App.Services
{
    public class PushNotificationActionService : IPushNotificationActionService, INotificationActionService
    {
        public event EventHandler<PushNotification> ActionTriggered;

        public void TriggerAction(PushNotification notification)
        {
            ActionTriggered?.Invoke(this, notification);
        }
    }
}
