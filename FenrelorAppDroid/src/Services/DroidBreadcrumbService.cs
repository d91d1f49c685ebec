using Android.App;
using Android.Content;
using Android.OS;
using Autofac;
using Fenrelor.App.Interfaces;

namespace Fenrelor.App.Droid.Services
{
    /// <summary>
    /// The foreground service that BreadCrumbProcessor starts and stops with an Intent. It tells the
    /// app's IBreadcrumbService when it starts listening and when it has stopped.
    /// </summary>
    [Service]
    public class DroidBreadcrumbService : Service
    {
        private const int ServiceRunningNotificationId = 10000;
        private const string NotificationChannelId = "breadcrumbs";

        /// <summary>
        /// The service is only started, never bound.
        /// </summary>
        public override IBinder OnBind(Intent intent) => null;

        /// <summary>
        /// A foreground start must show the ongoing notification first, on a channel created before
        /// and with a small icon; only then does the app hear that the service is listening.
        /// </summary>
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            ((NotificationManager)GetSystemService(NotificationService)).CreateNotificationChannel(new NotificationChannel(NotificationChannelId, "Breadcrumbs", NotificationImportance.Low));
            var notification = new Notification.Builder(this, NotificationChannelId)
                .SetContentTitle("Breadcrumbs")
                .SetSmallIcon(Android.Resource.Drawable.IcMenuMyLocation)
                .Build();
            StartForeground(ServiceRunningNotificationId, notification);
            App.IoCContainer.Resolve<IBreadcrumbService>().StartListening();
            return StartCommandResult.Sticky;
        }

        /// <summary>
        /// Removes the notification and completes the app's wait for the stop.
        /// </summary>
        public override void OnDestroy()
        {
            StopForeground(true);
            App.IoCContainer.Resolve<IBreadcrumbService>().StopListening();
            base.OnDestroy();
        }
    }
}
