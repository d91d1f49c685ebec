// Plays Android's part for the app: creates MainActivity and calls its lifecycle on the main thread
// the way Android does, and delivers what Play Services and the status bar would. The app reaches
// the web API stand-in at the manifest's AEServerUrl, so start stubs/WebApi there first.
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Fenrelor.App.Droid;

namespace DroidHost
{
    public static class Program
    {
        private static readonly Instrumentation Instrumentation = new Instrumentation();

        public static async Task Main()
        {
            var activity = new MainActivity();

            Step("launch: OnCreate, OnStart, OnResume");
            Instrumentation.RunOnMainSync(() =>
            {
                Instrumentation.CallActivityOnCreate(activity, null);
                Instrumentation.CallActivityOnStart(activity);
                Instrumentation.CallActivityOnResume(activity);
            });
            // The user looks at the first screen while the app finishes starting.
            await Task.Delay(TimeSpan.FromSeconds(3));

            Step("options menu shown");
            Instrumentation.RunOnMainSync(activity.InvalidateOptionsMenu);

            Step("Play Services delivers a push token");
            Instrumentation.RunOnMainSync(() => activity.OnSuccess(new TokenResult { Token = Guid.NewGuid().ToString("N") }));

            Step("a push notification is showing and the user taps another");
            var notificationExtras = new Bundle();
            notificationExtras.PutString("push-notification", "{}");
            var notificationManager = (NotificationManager)activity.GetSystemService(Context.NotificationService);
            notificationManager.Notify(1, new Notification.Builder(activity, "push").SetExtras(notificationExtras).Build());
            Instrumentation.RunOnMainSync(() => Instrumentation.CallActivityOnNewIntent(activity, new Intent().PutExtra("push-notification", "{}")));

            Step("the user grants the location permission");
            Instrumentation.RunOnMainSync(() => activity.OnRequestPermissionsResult(1, new[] { "android.permission.ACCESS_FINE_LOCATION" }, new[] { Permission.Granted }));

            Step("the user taps the action bar's home button");
            Instrumentation.RunOnMainSync(() => activity.OnOptionsItemSelected(new HomeMenuItem()));

            Step("the user presses back twice on the first page");
            Instrumentation.RunOnMainSync(activity.OnBackPressed);
            Instrumentation.RunOnMainSync(activity.OnBackPressed);
            Instrumentation.WaitForIdleSync();

            Step("the activity is closed: OnPause, OnStop, OnDestroy");
            Instrumentation.RunOnMainSync(() =>
            {
                Instrumentation.CallActivityOnPause(activity);
                Instrumentation.CallActivityOnStop(activity);
                Instrumentation.CallActivityOnDestroy(activity);
            });
            Instrumentation.WaitForIdleSync();
        }

        private static void Step(string description)
        {
            Console.WriteLine($"Android: {description}");
        }

        /// <summary>
        /// The result Play Services hands to the success listener; the app reads it through getToken.
        /// </summary>
        private sealed class TokenResult : Java.Lang.Object
        {
            public string Token { get; set; }
        }

        /// <summary>
        /// The menu item Android passes when the action bar's home button is tapped.
        /// </summary>
        private sealed class HomeMenuItem : IMenuItem
        {
            public int ItemId => Android.Resource.Id.Home;

            public Drawable Icon { get; private set; }

            public IMenuItem SetIcon(Drawable icon)
            {
                Icon = icon;
                return this;
            }
        }
    }
}
