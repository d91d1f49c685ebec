/*
 * Drives the app's main Android activity through start-up, back key, options menu, push and
 * permission callbacks, each on the main thread through a fresh DroidRun that points the app at
 * the class's shared stub web API and captures console output. Assertions read the captured log,
 * the navigation stack under HomePage, the Distribute flag and the installation stored by the
 * server. Much of this state is static, so Dispose writes back the settings, version URL and
 * signed-in user before the console is restored.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Autofac;
using ALTEVEL.App.Common.Models;
using Fenrelor.App;
using Fenrelor.App.Common;
using Fenrelor.App.Droid;
using Fenrelor.App.Interfaces;
using Fenrelor.App.Modules.Shared.Views;
using Microsoft.AppCenter.Distribute;
using Newtonsoft.Json.Linq;
using Plugin.Permissions;
using Xamarin.Forms;
using Xunit;

namespace Enterprise.Tests.Droid
{
    [Collection("Droid")]
    public sealed class MainActivityTests : IClassFixture<WebApiServer>, IDisposable
    {
        private readonly WebApiServer _server;
        private readonly DroidRun _run;
        /// <summary>
        /// Captured per test so Dispose can put this static back for the next test.
        /// </summary>
        private readonly string _versionApiUrl = AppVersionUtil.VersionApiUrl;

        public MainActivityTests(WebApiServer server)
        {
            _server = server;
            _run = new DroidRun(server);
        }

        public void Dispose()
        {
            AppVersionUtil.VersionApiUrl = _versionApiUrl;
            AppSettings.Instance.NpSite = "";
            AppSettings.Instance.IsscheduleSyncJobsWorkerEnabled = "true";
            App.LoggedInUser = null;
            _run.Dispose();
        }

        /// <summary>
        /// Valid only after Create has set a HomePage as the main page; before that the cast
        /// throws.
        /// </summary>
        private static NavigationPage Detail => (NavigationPage)((HomePage)Xamarin.Forms.Application.Current.MainPage).Detail;

        [Theory]
        [InlineData("", "true", true)]
        [InlineData("northplant", "yes", false)]
        public async Task Start_LoadsTheAppChecksTheSiteVersionAndSchedulesTheWorkerOnlyForTrue(string site, string workerSetting, bool expected)
        {
            AppSettings.Instance.NpSite = site;
            AppSettings.Instance.IsscheduleSyncJobsWorkerEnabled = workerSetting;
            // Switched off first, so finding Distribute enabled afterwards can only come from the
            // start-up.
            await Distribute.SetEnabledAsync(false);

            _run.Create();

            Assert.Contains("Information: Droid Framework Setup Completed", _run.Output);
            Assert.Equal("Home", Detail.CurrentPage.Title);
            // Version 1.0.0 of the manifest is the core site's current one, but older than the other site's.
            Assert.Equal(expected, await Distribute.IsEnabledAsync());
            Assert.Equal(expected, _run.Output.Contains("Sync jobs worker scheduled"));
        }

        [Fact]
        public void BackKey_DiscardCheckPopsOrRedirects_DoBackGoesBack_LastPageQuitsOnTheSecondPress()
        {
            _run.Create();
            // Read by the page's discard check on each press, so flipping it between presses
            // changes the outcome without pushing a new page.
            var discard = false;
            _run.OnMain(() => Detail.PushAsync(new BasePage { BackButtonShouldDiscardAction = () => Task.FromResult(discard) }));
            _run.OnMain(_run.Activity.OnBackPressed);
            // With the check returning false the press is swallowed and the pushed page stays.
            Assert.Equal(2, Detail.StackDepth);
            discard = true;
            _run.OnMain(_run.Activity.OnBackPressed);
            Assert.Equal(1, Detail.StackDepth);

            // A root page with a discard check in a section other than Home: the back key switches
            // to the Home section instead of popping.
            _run.OnMain(() => ((HomePage)Xamarin.Forms.Application.Current.MainPage).Detail = new NavigationPage(new BasePage { BackButtonShouldDiscardAction = () => Task.FromResult(true) }) { Title = "Parts" });
            _run.OnMain(_run.Activity.OnBackPressed);
            Assert.Equal("Home", Detail.Title);

            _run.OnMain(() => Detail.PushAsync(new ContentPage()));
            _run.OnMain(() => Detail.PushAsync(new ContentPage()));
            _run.OnMain(_run.Activity.OnBackPressed);
            Assert.Equal(2, Detail.StackDepth);
            _run.OnMain(_run.Activity.OnBackPressed);
            Assert.Equal(1, Detail.StackDepth);

            _run.OnMain(() => Detail.Navigation.PushModalAsync(new ContentPage()));
            _run.OnMain(_run.Activity.OnBackPressed);
            Assert.Empty(Detail.Navigation.ModalStack);

            // At the root with nothing left to pop, the first press only shows a toast and the
            // second finishes the activity.
            _run.OnMain(_run.Activity.OnBackPressed);
            Assert.Contains("Toast: Press back again to quit.", _run.Output);
            Assert.False(_run.Activity.IsFinishing);
            _run.OnMain(_run.Activity.OnBackPressed);
            Assert.True(_run.Activity.IsFinishing);
        }

        [Fact]
        public void OptionsMenu_IsKeptAndAnnounced_HomeWithADiscardCheckPops()
        {
            _run.Create();
            var announced = false;
            // Removed straight after the invalidation so the handler does not outlive this test in
            // the static messaging centre.
            MessagingCenter.Subscribe<object>(this, "AndroidToolbarDidUpdate", sender => announced = true);
            _run.OnMain(_run.Activity.InvalidateOptionsMenu);
            MessagingCenter.Unsubscribe<object>(this, "AndroidToolbarDidUpdate");
            Assert.True(announced);
            Assert.NotNull(MainActivity.ToolbarMenu);

            _run.OnMain(() => Detail.PushAsync(new BasePage { BackButtonShouldDiscardAction = () => Task.FromResult(true) }));
            // Starts as true so the assertion proves OnOptionsItemSelected returned false for the
            // home item.
            var handled = true;
            _run.OnMain(() => handled = _run.Activity.OnOptionsItemSelected(new HomeMenuItem()));
            _run.Instrumentation.WaitForIdleSync();
            Assert.False(handled);
            Assert.Equal(1, Detail.StackDepth);

            _run.OnMain(() => Detail.PushAsync(new ContentPage()));
            _run.OnMain(() => _run.Activity.OnOptionsItemSelected(new HomeMenuItem()));
            Assert.Equal(1, Detail.StackDepth);
        }

        [Fact]
        public async Task Push_TokenInstallsTheDeviceForASignedInUserUnlessSetOff_NotificationsReachTheActionService()
        {
            _run.Create();
            var deviceId = DependencyService.Get<IPushNotificationInstallationService>().GetDeviceId();
            // The token is sent to the server only once a user is signed in.
            App.LoggedInUser = new User();
            _run.OnMain(() => _run.Activity.OnSuccess(new TokenResult { Token = "token-1" }));
            Assert.Equal("token-1", (string)(await StoredInstallation(deviceId, "token-1"))["PushChannel"]);

            // With notifications switched off in the app properties, the new token is still kept
            // by the installation service but not sent, so the server keeps token-1.
            Xamarin.Forms.Application.Current.Properties["UserPreferences.IsNotificationsEnabled"] = false;
            _run.OnMain(() => _run.Activity.OnSuccess(new TokenResult { Token = "token-2" }));
            Assert.Equal("token-2", DependencyService.Get<IPushNotificationInstallationService>().Token);
            Assert.Equal("token-1", (string)(await StoredInstallation(deviceId, "token-1"))["PushChannel"]);

            var triggered = 0;
            // Removed again before the assertion so the handler does not stay on the container's
            // service.
            EventHandler<Fenrelor.App.Models.PushNotification> count = (sender, notification) => triggered++;
            App.IoCContainer.Resolve<IPushNotificationActionService>().ActionTriggered += count;
            var extras = new Bundle();
            extras.PutString("push-notification", "{}");
            var notifications = (NotificationManager)_run.Activity.GetSystemService(Context.NotificationService);
            // Posts a notification carrying the push extra, then delivers a new intent with the
            // same extra; two actions are expected in all.
            notifications.Notify(7, new Notification.Builder(_run.Activity, "push").SetExtras(extras).Build());
            _run.OnMain(() => _run.Instrumentation.CallActivityOnNewIntent(_run.Activity, new Intent().PutExtra("push-notification", "{}")));
            notifications.Cancel(7);
            App.IoCContainer.Resolve<IPushNotificationActionService>().ActionTriggered -= count;
            Assert.Equal(2, triggered);
        }

        [Fact]
        public async Task PermissionsAreForwarded_DestroyStopsTheBreadcrumbServiceAndKillsTheProcessUnlessRecreated()
        {
            _run.Create();
            // The activity must hand the result on so the permissions plugin records CAMERA as
            // denied.
            _run.OnMain(() => _run.Activity.OnRequestPermissionsResult(1, new[] { "android.permission.CAMERA" }, new[] { Permission.Denied }));
            Assert.Equal(Permission.Denied, CrossPermissions.Current.GrantResults["android.permission.CAMERA"]);

            await DependencyService.Get<IBreadCrumbProcessor>().StartBreadCrumbService();
            _run.Instrumentation.WaitForIdleSync();
            Assert.True(App.IoCContainer.Resolve<IBreadcrumbService>().IsListening);
            // While the activity only changes configuration, destroying it must not kill the
            // process.
            _run.Activity.IsChangingConfigurations = true;
            _run.OnMain(() => _run.Instrumentation.CallActivityOnDestroy(_run.Activity));
            Assert.DoesNotContain("killed", _run.Output);
            _run.Activity.IsChangingConfigurations = false;
            _run.OnMain(() => _run.Instrumentation.CallActivityOnDestroy(_run.Activity));
            // Waits up to ten seconds for the log line naming this process's id.
            Assert.True(SpinWait.SpinUntil(() => _run.Output.Contains($"Process {Environment.ProcessId} killed"), TimeSpan.FromSeconds(10)));
            Assert.False(App.IoCContainer.Resolve<IBreadcrumbService>().IsListening);
        }

        /// <summary>
        /// The installation the stand-in stores for the device, once it holds the expected token.
        /// </summary>
        private async Task<JObject> StoredInstallation(string deviceId, string token)
        {
            // Polls every 100 ms. Attempts 0 to 49 retry until the token matches; at attempt 50 a
            // successful reply is returned even with another token, so the caller's assertion
            // shows the stored value, and a failed one fails with "nothing stored".
            using var client = new HttpClient();
            for (var attempt = 0; ; attempt++)
            {
                var response = await client.GetAsync($"{_server.Url}/api/notifications/installations/{deviceId}");
                if (response.IsSuccessStatusCode)
                {
                    var installation = JObject.Parse(await response.Content.ReadAsStringAsync());
                    if ((string)installation["PushChannel"] == token || attempt == 50)
                    {
                        return installation;
                    }
                }
                Assert.True(attempt < 50, "nothing stored");
                await Task.Delay(100);
            }
        }

        private sealed class TokenResult : Java.Lang.Object
        {
            public string Token { get; set; }
        }

        /// <summary>
        /// Fake menu item carrying only the id of the toolbar's home button.
        /// </summary>
        private sealed class HomeMenuItem : IMenuItem
        {
            public int ItemId => Android.Resource.Id.Home;

            public Drawable Icon => null;

            public IMenuItem SetIcon(Drawable icon) => this;
        }
    }
}
