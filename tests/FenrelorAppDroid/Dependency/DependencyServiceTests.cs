/*
 * Tests the Android implementations that the shared Xamarin.Forms app gets from DependencyService
 * and the Autofac container once MainActivity has been created through Instrumentation. xUnit
 * builds a new instance, and so a new activity, for each test, and keeps the "Droid" collection's
 * tests from running in parallel. Tests that change global state (locale and cultures, Play
 * services availability, the location settings status, scaled density, console output) restore it
 * in finally. Results are read back from what the activity recorded (StartedActivities,
 * StartedForResult), from a bitmap and canvas, or from the toolbar menu.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Common;
using Android.Gms.Location;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views.InputMethods;
using Autofac;
using ALTEVEL.App.Common.Models;
using Fenrelor.App;
using Fenrelor.App.Common;
using Fenrelor.App.Droid;
using Fenrelor.App.Droid.Dependency;
using Fenrelor.App.Droid.Drawables;
using Fenrelor.App.Droid.Services;
using Fenrelor.App.Helpers;
using Fenrelor.App.Interfaces;
using Fenrelor.App.Modules.Shared.Views;
using Fenrelor.App.Resources;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Color = Xamarin.Forms.Color;
using Image = SixLabors.ImageSharp.Image;
using Point = Xamarin.Forms.Point;
using Rectangle = Xamarin.Forms.Rectangle;

namespace Enterprise.Tests.Droid
{
    /// <summary>
    /// The services the shared app reaches through DependencyService once MainActivity has started.
    /// </summary>
    [Collection("Droid")]
    public class DependencyServiceTests
    {
        /// <summary>
        /// A new instance per test, created in the constructor through Instrumentation rather than
        /// by the system.
        /// </summary>
        private readonly MainActivity _activity = new MainActivity();
        private readonly Instrumentation _instrumentation = new Instrumentation();

        public DependencyServiceTests()
        {
            // Started without the update check, which needs the web API.
            var deploymentKey = AppSettings.Instance.AppCenterDeploymentKeyAndroid;
            AppSettings.Instance.AppCenterDeploymentKeyAndroid = "";
            // Runs OnCreate on the main thread and waits for it to finish.
            _instrumentation.RunOnMainSync(() => _instrumentation.CallActivityOnCreate(_activity, null));
            // Restored right after start-up so that later readers of AppSettings see the
            // configured key.
            AppSettings.Instance.AppCenterDeploymentKeyAndroid = deploymentKey;
        }

        /// <summary>
        /// For each toolbar menu item, returns the text of a BadgeDrawable on top of a
        /// LayerDrawable icon, or null when there is none, in menu order.
        /// </summary>
        private static string[] BadgeTexts() => Enumerable.Range(0, MainActivity.ToolbarMenu.Size())
            .Select(i => (MainActivity.ToolbarMenu.GetItem(i).Icon is LayerDrawable layers ? layers.GetDrawable(layers.NumberOfLayers - 1) as BadgeDrawable : null)?.Text).ToArray();

        [Fact]
        public void DismissKeyboard_HidesTheKeyboardOfTheCurrentActivity()
        {
            var keyboard = (InputMethodManager)_activity.GetSystemService(Context.InputMethodService);
            // The keyboard is shown first so that dismissing it has an effect to observe.
            keyboard.ShowSoftInput(_activity.Window.DecorView, ShowFlags.Implicit);

            DependencyService.Get<IKeyboardDismissalService>().DismissKeyboard();

            Assert.False(keyboard.IsSoftInputShown);
        }

        [Fact]
        public async Task BreadCrumbService_StopsOnlyWhatItStartedAndRestartsTrackingEachStep()
        {
            // Starting in the foreground with a notification on channel "no-channel" is expected
            // to throw InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => new DroidBreadcrumbService().StartForeground(1, new Notification.Builder(_activity, "no-channel").Build()));
            var processor = DependencyService.Get<IBreadCrumbProcessor>();
            var breadcrumbs = App.IoCContainer.Resolve<IBreadcrumbService>();
            var console = new StringWriter();
            var originalOut = Console.Out;
            // Captures the processor's "Event:" lines; the synchronized wrapper keeps writes from
            // other threads from interleaving.
            Console.SetOut(TextWriter.Synchronized(console));
            try
            {
                breadcrumbs.StartListening();
                // Stopping before anything has started writes no events.
                await processor.StopBreadCrumbService();
                breadcrumbs.StopListening();
                await processor.StartBreadCrumbService();
                // Lets the work posted to the main thread by the start finish before the next
                // step.
                _instrumentation.WaitForIdleSync();
                // A second start while running writes Stopping Stopped StartingUp Started, and the
                // final stop adds Stopping Stopped. With the first start's StartingUp Started,
                // that makes the eight events asserted below.
                await processor.StartBreadCrumbService();
                _instrumentation.WaitForIdleSync();
                await processor.StopBreadCrumbService();
            }
            finally
            {
                Console.SetOut(originalOut);
            }

            var events = console.ToString().Split(Environment.NewLine).Where(l => l.StartsWith("Event: BreadcrumbProcessor_"));
            // Substring(27) strips the 27-character prefix "Event: BreadcrumbProcessor_", leaving
            // the event name.
            Assert.Equal("StartingUp Started Stopping Stopped StartingUp Started Stopping Stopped", string.Join(" ", events.Select(l => l.Substring(27))));
            Assert.True(!breadcrumbs.IsListening && breadcrumbs.ServiceCompletedTask.IsCompleted);
        }

        [Theory]
        [InlineData(LocationSettingsStatusCodes.ResolutionRequired, 1)]
        [InlineData(LocationSettingsStatusCodes.SettingsChangeUnavailable, 0)]
        public void LaunchLocationSettings_StartsTheResolutionWith199OnlyWhenRequired(int status, int started)
        {
            // Set per row and reset to Success in finally, so other tests see settings as
            // satisfied.
            LocationServices.LocationSettingsStatusCode = status;
            try
            {
                DependencyService.Get<ILaunchLocationSettings>().LaunchLocationSettings();
                _instrumentation.WaitForIdleSync();
            }
            finally
            {
                LocationServices.LocationSettingsStatusCode = LocationSettingsStatusCodes.Success;
            }

            // Exactly one activity is started for result, with request code 199, when resolution
            // is required, and none otherwise.
            Assert.Equal(Enumerable.Repeat(199, started), _activity.StartedForResult.Select(s => s.RequestCode));
        }

        [Theory]
        [InlineData("fr-FR", "DE", "de-DE", "fr-FR")]
        [InlineData("not a culture", "DE", "de-DE", "de-DE")]
        // Java writes a script after the country, as "de_DE_#Latn".
        [InlineData("not a culture", "DE_#Latn", "de", "de")]
        public void Localize_SetsTheNamedCultureOrFallsBackToTheJavaDefault(string name, string javaCountry, string expectedDefault, string expected)
        {
            var localize = DependencyService.Get<ILocalize>();
            // The Java locale and both .NET cultures are saved here and restored together by the
            // tuple assignment in finally.
            var (locale, culture, uiCulture) = (Java.Util.Locale.Default, CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture);
            Java.Util.Locale.Default = new Java.Util.Locale("de", javaCountry);
            try
            {
                // "fr-FR" is applied as given; an unknown name falls back to the Java default,
                // which is de-DE for country "DE" and only "de" for "DE_#Latn".
                localize.SetLocale(name);

                Assert.Equal((expectedDefault, expected, expected), (localize.GetDefaultCultureInfo().Name, CultureInfo.CurrentCulture.Name, localize.GetCurrentCultureInfo().Name));
            }
            finally
            {
                (Java.Util.Locale.Default, CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture) = (locale, culture, uiCulture);
            }
        }

        [Fact]
        public void PendoInit_StaysEmpty()
        {
            DependencyService.Get<IPendoHelper>().Init(new User(), new Tenant());

            // Init leaves PendoHelper.Activity null.
            Assert.Null(PendoHelper.Activity);
        }

        [Fact]
        public void Popover_ShowsTheMeasuredViewBelowTheAnchorAndDismissCloses()
        {
            var anchor = new Xamarin.Forms.Button { Text = "Open" };
            // The button needs a native renderer and a layout at (10, 20) sized 50 x 30 before it
            // can serve as an anchor.
            Platform.SetRenderer(anchor, Platform.CreateRendererWithContext(anchor, _activity));
            anchor.Layout(new Rectangle(10, 20, 50, 30));
            Platform.GetRenderer(anchor).UpdateLayout();
            var label = new Label { Text = "Hello" };
            var closed = 0;
            var popover = DependencyService.Get<IPopoverService>();

            // The point offsets the popover from the anchor; the handler counts how many times the
            // close callback runs.
            popover.Show(anchor, label, (sender, e) => closed++, new Point(4, 5));
            // The label's native view sits in a container whose position and size are what gets
            // measured.
            var container = (Android.Views.View)Platform.GetRenderer(label).View.Parent;
            var shown = (container.Left, container.Top, container.Width, container.Height, label.Bounds);
            popover.Dismiss();

            // Density 3: left (10 + 4) * 3, top (20 + 30 + 5) * 3, the label's natural 42 x 14 in pixels.
            Assert.Equal(((42, 165, 126, 42, new Rectangle(0, 0, 42, 14)), 1), (shown, closed));
        }

        [Fact]
        public void GetDeviceInstallation_GivesTheDeviceIdTokenAndTags()
        {
            var service = DependencyService.Get<IPushNotificationInstallationService>();
            service.Token = "token-1";

            // The installation id is the device id, or "none" when that is null; the tags are
            // joined with spaces for the comparison.
            var installation = service.GetDeviceInstallation("site:a", "user:b");

            Assert.Equal((DependencyService.Get<IAppInfoService>().DeviceId ?? "none", "gcm", "token-1", "site:a user:b"), (installation.InstallationId, installation.Platform, installation.PushChannel, string.Join(" ", installation.Tags)));
        }

        [Theory]
        [InlineData(ConnectionResult.ServiceMissing, "token-1", "SERVICE_MISSING")]
        [InlineData(18, "token-1", nameof(Text.DeviceNotSupported))]
        [InlineData(ConnectionResult.Success, " ", nameof(Text.Notifications_MissingToken))]
        public void GetDeviceInstallation_WithoutPlayServicesOrTokenThrowsTheLocalisedMessage(int availability, string token, string message)
        {
            var service = DependencyService.Get<IPushNotificationInstallationService>();
            service.Token = token;
            // Rows: ServiceMissing gives "SERVICE_MISSING", which is not a resource key, so
            // GetString returns null and the name itself is expected; result 18 gives
            // DeviceNotSupported; a blank token gives Notifications_MissingToken.
            GoogleApiAvailability.Instance.AvailabilityResult = availability;
            try
            {
                var error = Assert.Throws<Exception>(() => service.GetDeviceInstallation());

                Assert.Equal(Text.ResourceManager.GetString(message, Text.Culture) ?? message, error.Message);
            }
            finally
            {
                GoogleApiAvailability.Instance.AvailabilityResult = ConnectionResult.Success;
            }
        }

        [Theory]
        [InlineData("Hello", 3f, 42d)]
        [InlineData("Hello", 2f, 42d)]
        [InlineData(null, 3f, 0d)]
        public void CalculateWidth_GivesTheLabelsTextWidthInScaledUnits(string text, float scaledDensity, double expected)
        {
            var metrics = Android.Content.Res.Resources.System.DisplayMetrics;
            var service = DependencyService.Get<ITextWidthService>();
            // Changed per row and reset to 3 in finally; the expected 42 is the same at densities
            // 3 and 2, so the width comes out in scaled units.
            metrics.ScaledDensity = scaledDensity;
            try
            {
                // 5 letters of 14 sp text at the stand-in's 0.6 advance, at any density.
                Assert.Equal(expected, service.CalculateWidth(text == null ? null : new Label { Text = text }));
                // A label with no text measures 0, as does a null label in the third row.
                Assert.Equal(0d, service.CalculateWidth(new Label()));
                Assert.True(service.CalculateWidth(new Label { Text = "Work orders", FontSize = 24 }) > service.CalculateWidth(new Label { Text = "Work orders", FontSize = 12 }));
            }
            finally
            {
                metrics.ScaledDensity = 3f;
            }
        }

        [Theory]
        [InlineData(true, 1, null, "3")]
        [InlineData(true, 1, "3", null)]
        [InlineData(false, 1, null, null)]
        [InlineData(true, 2, null, null)]
        public void SetBadge_BadgesTheMenuItemAtTheIndexOnlyOnThePageOnScreen(bool onScreen, int index, string clearedValue, string expected)
        {
            // The page on screen is the current page of HomePage's detail navigation page.
            var page = ((NavigationPage)((HomePage)Xamarin.Forms.Application.Current.MainPage).Detail).CurrentPage;
            page.ToolbarItems.Clear();
            page.ToolbarItems.Add(new ToolbarItem { Text = "A" });
            page.ToolbarItems.Add(new ToolbarItem { Text = "B" });
            // The menu is rebuilt with A and B only; C is added afterwards, so the menu holds two
            // items and index 2 has no menu item to badge.
            _activity.InvalidateOptionsMenu();
            page.ToolbarItems.Add(new ToolbarItem { Text = "C" });
            var badges = DependencyService.Get<IToolbarItemBadgeService>();

            // Rows: on screen at index 1 gives "3"; a second call with false clears it; a page not
            // on screen, or index 2, leaves no badge.
            badges.SetBadge(onScreen ? page : new ContentPage(), page.ToolbarItems[index], true, "3", Color.Red, Color.White);
            if (clearedValue != null)
            {
                badges.SetBadge(page, page.ToolbarItems[index], false, clearedValue, Color.Red, Color.White);
            }

            _instrumentation.WaitForIdleSync();
            Assert.Equal(new[] { null, expected }, BadgeTexts());
        }

        [Fact]
        public void BadgeDrawable_FillsItsCircleAtTheTopRightAndCentresItsTextOnIt()
        {
            // On a 40 x 40 bitmap, the circle should cover (30, 10) at the top right, leave (10,
            // 30) transparent, and draw the text "3" once.
            var bitmap = Bitmap.CreateBitmap(40, 40, Bitmap.Config.Argb8888);
            var canvas = new Canvas(bitmap);
            var badge = new BadgeDrawable("3", Color.Red.ToAndroid(), Color.White.ToAndroid());
            badge.SetBounds(0, 0, 40, 40);

            badge.Draw(canvas);

            Assert.Equal((Color.Red.ToAndroid().ToArgb(), 0, "3"), (bitmap.GetPixel(30, 10), bitmap.GetPixel(10, 30), canvas.Texts.Single()));
        }

        [Fact]
        public void AppInfo_ReadsTheManifestThePackageAndTheDisplay()
        {
            var info = DependencyService.Get<IAppInfoService>();

            Assert.Equal(("com.fenrelor.app", "1.0.0", 1, 360d, 720d, "fenrelor-android", "fenrelor-ios", "local", "local", "fenrelor", "local"),
                (info.PackageName, info.AppVersionName, info.AppVersionCode, info.DeviceScreenWidth, info.DeviceScreenHeight, info.EvralixClientId["android"],
                    info.EvralixClientId["ios"], info.EsriEncryptionKey["android"], info.AppCenterAppSecret, info.AzureNotificationHubName, info.AzureNotificationHubConnectionString));
        }

        [Theory]
        [InlineData(false, 400, 200, 100, 50)]
        [InlineData(true, 200, 400, 30, 60)]
        [InlineData(true, 300, 300, 100, 100)]
        public void ResizeImage_FitsLandscapeToTheWidthAndPortraitToTheHeightAsJpeg(bool png, int width, int height, int expectedWidth, int expectedHeight)
        {
            // Rows: 400 x 200 is landscape and fits width 100, giving 100 x 50; 200 x 400 is
            // portrait and fits height 60, giving 30 x 60; a 300 x 300 square fits the width,
            // giving 100 x 100. PNG input also comes out as JPEG.
            using var image = new Image<Rgba32>(width, height);
            using var original = new MemoryStream();
            if (png)
            {
                image.SaveAsPng(original);
            }
            else
            {
                image.SaveAsJpeg(original);
            }

            var resized = DependencyService.Get<IImageResizerHelper>().ResizeImage(original.ToArray(), 100, 60);

            var info = Image.Identify(resized, out var format);
            Assert.Equal(("JPEG", expectedWidth, expectedHeight), (format.Name, info.Width, info.Height));
        }

        [Fact]
        public void IntentHelper_ViewsTheBrowserAndMapUris()
        {
            var intents = DependencyService.Get<IIntentHelper>();

            // The helpers take an event sender and args; both start view intents, which the
            // activity records.
            intents.CallBrower(this, EventArgs.Empty);
            intents.CallMap(this, EventArgs.Empty);

            Assert.Equal(new[] { "http://www.xamarin.com", "geo:34.265668, 108.953439" }, _activity.StartedActivities.Where(i => i.Action == Intent.ActionView).Select(i => i.Data.ToString()));
        }
    }
}
