/*
 * Starts and stops a foreground Android service and logs each step through a resolved event
 * tracker. Starting always runs a stop first, so a service that is still listening is shut down
 * and awaited before a new intent is made. The intent lives in a static field shared by every
 * instance, while the listening state and completion task come from the breadcrumb service
 * resolved from the container.
 */
using Android.Content;
using Fenrelor.App.Droid.Services;
using Fenrelor.App.Interfaces;
using System.Threading.Tasks;
using Fenrelor.App.Helpers;

using Autofac;
using ALTEVEL.App.Common.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(Fenrelor.App.Droid.Dependency.BreadCrumbProcessor))]

namespace Fenrelor.App.Droid.Dependency
{
    public class BreadCrumbProcessor : IBreadCrumbProcessor
    {
        readonly Context _context = global::Android.App.Application.Context;
        static Intent _breadCrumbServiceIntent;

        public async Task StartBreadCrumbService()
        {
            await StopBreadCrumbService();

            _breadCrumbServiceIntent = new Intent(global::Android.App.Application.Context, typeof(DroidBreadcrumbService));

            App.IoCContainer.Resolve<IEventTrackerService>()?.TrackEvent("BreadcrumbProcessor_StartingUp");

            _context.StartForegroundService(_breadCrumbServiceIntent);

            App.IoCContainer.Resolve<IEventTrackerService>()?.TrackEvent("BreadcrumbProcessor_Started");
        }

        public async Task StopBreadCrumbService()
        {            
            // Nothing happens when no intent is held or the service is not listening, and in that
            // case the field keeps its value.
            if (_breadCrumbServiceIntent != null && App.IoCContainer.Resolve<IBreadcrumbService>().IsListening)
            {
                App.IoCContainer.Resolve<IEventTrackerService>()?.TrackEvent("BreadcrumbProcessor_Stopping");

                _context.StopService(_breadCrumbServiceIntent);
                // Awaiting the service's completion task stops a restart from beginning before the
                // old run has finished.
                await App.IoCContainer.Resolve<IBreadcrumbService>().ServiceCompletedTask;

                App.IoCContainer.Resolve<IEventTrackerService>()?.TrackEvent("BreadcrumbProcessor_Stopped");

                _breadCrumbServiceIntent = null;
            }
        }
    }
}
