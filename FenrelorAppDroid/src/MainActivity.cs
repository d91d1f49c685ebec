/*
 * Hosts the Xamarin.Forms app as its Android activity. OnCreate sets up shared globals, plugins
 * and the Forms application, then may turn on in-app update checks and schedule a sync worker.
 * Back presses and the toolbar home button pass through the current page's discard check before
 * popping navigation or modal pages. On the last page, two back presses within two seconds close
 * the app. Push token results arrive through OnSuccess, and notification payloads from new intents
 * and from the status bar are deserialized and handed to the action service.
 */
using System;

using Autofac;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Tasks;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Microsoft.AppCenter.Distribute;
using Newtonsoft.Json;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using Rg.Plugins.Popup;
using Xamarin.Forms;
using Fenrelor.App.Modules.Shared.Views;
using Fenrelor.App.Common;
using Fenrelor.App.Droid;
using Fenrelor.App.Modules.Shared.ViewModels;
using Fenrelor.App.Services;
using Fenrelor.App.Interfaces;
using Fenrelor.App.Models;
using ALTEVEL.App.Common;
using ALTEVEL.App.Common.Enumerations;
using ALTEVEL.App.Common.Models;
using Android.Util;
using ALTEVEL.App.Common.Helpers;

namespace Fenrelor.App.Droid
{
    [Activity(Label = "Asset Essentials"
        , Theme = "@style/Theme.Ziontheme"
        , ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsApplicationActivity, IOnSuccessListener
    {
        private App _currentApp;
        /// <summary>
        /// Time of the last back press that showed the quit tip on the last page; being static, it
        /// is shared by every instance of this activity in the process.
        /// </summary>
        private static DateTime? _lastBackKeyDownTime;
        private IPushNotificationActionService _notificationActionService;
        private IPushNotificationInstallationService _deviceInstallationService;
        private IPushNotificationRegistrationService _notificationRegistrationService;
        /// <summary>
        /// Each of these three properties resolves its service on first access and caches it in the
        /// matching field. The installation service comes from the Xamarin.Forms DependencyService,
        /// the other two from the Autofac container in App.IoCContainer, which must be built before
        /// they are read.
        /// </summary>
        private IPushNotificationInstallationService DeviceInstallationService
            => _deviceInstallationService ?? (_deviceInstallationService = DependencyService.Resolve<IPushNotificationInstallationService>());

        private IPushNotificationRegistrationService NotificationRegistrationService
            => _notificationRegistrationService ?? (_notificationRegistrationService = App.IoCContainer.Resolve<IPushNotificationRegistrationService>());

        private IPushNotificationActionService NotificationActionService
            => _notificationActionService ?? (_notificationActionService = App.IoCContainer.Resolve<IPushNotificationActionService>());
        
        /// <summary>
        /// Holds the menu from the latest OnPrepareOptionsMenu call so shared code can reach the
        /// native toolbar; it is null until that first runs.
        /// </summary>
        public static IMenu ToolbarMenu { get; private set; }

        /// <summary>
        /// Declared async void, so Android treats creation as finished at the first await, and the
        /// version check and everything after it run later. Only the steps inside the try block are
        /// caught and logged; a failure before it propagates.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Dependency.PushNotificationInstallationService.Init(this);

            // This is the instance OnBackPressed asks for DoBack, IsLastPage and resources; it is
            // a different object from the one passed to LoadApplication below.
            _currentApp = new App();
            Global.IntiliazeShared();
            Global.CrashHandler.LogInformation("Droid Framework has started");
            Global.CrashHandler.Barcoder();
            AssetHelper assetHelper = Global.IntiliazeAssetHelperAndroid();
            CrossCurrentActivity.Current.Init(this, savedInstanceState);
            CrossPermissions.Current.Settings.LocationWhenInUseIOSMessageKey = @"Location permission is needed to fetch inventory in the area"; 
            Global.ImageLoaderinIt(AppConstants.EmployeeIconCacheFolderName);
            try
            {
                global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
                Global.CrashHandler.LogInformation("Button Init");
                Global.CrashHandler.LogInformation("Button Init Completed");

                Rg.Plugins.Popup.Popup.Init(this);
                LoadApplication(new App());
                if (!string.IsNullOrEmpty(AppSettings.Instance.NpSite))
                {
                    // When an NpSite is configured, the site segment holding FmsCoreKey in the
                    // version API URL is replaced by that site, so the version check below queries
                    // that site.
                    AppVersionUtil.VersionApiUrl = AppVersionUtil.VersionApiUrl.Replace($"sites//{Global.FmsCoreKey}", $"sites//{AppSettings.Instance.NpSite}");
                }
                // The update service is enabled only when a deployment key is set and
                // IsAppUptoDate returns true; because of the short-circuit, no version request is
                // made without a key.
                if (!string.IsNullOrEmpty(AppSettings.Instance.AppCenterDeploymentKeyAndroid)
                        && await AppVersionUtil.IsAppUptoDate(Global.AppVersion))
                {
                    Distribute.SetEnabledAsync(true);
                    Distribute.CheckForUpdate();
                }
                Global.CrashHandler.LogInformation("Droid Framework Setup Completed");

                AssetHelper.ValidatePossession();
                // The setting is a string, so a missing or non-boolean value fails TryParse and
                // leaves the worker unscheduled, the same as false.
                if (bool.TryParse(AppSettings.Instance.IsscheduleSyncJobsWorkerEnabled, out var isEnabled) && isEnabled)
                {
                    AssetHelper.ScheduleSyncJobsWorker();
                }

            }
            catch (Exception ex)
            {
                Global.CrashHandler?.LogWarning(ex);
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Forwards the result to the permissions plugin so its pending permission requests can
            // complete.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public override async void OnBackPressed()
        {
            // Rg popups get the first chance at the back press; an open popup consumes it.
            if (Popup.SendBackPressed())
            {
                return;
            }

            // The discard check only applies when the main page is a HomePage whose detail is a
            // NavigationPage showing a BasePage with a BackButtonShouldDiscardAction.
            if (Xamarin.Forms.Application.Current.MainPage is HomePage homePage && homePage?.Detail is NavigationPage navPage)
            {
                if (navPage.CurrentPage is BasePage finalPage && finalPage.BackButtonShouldDiscardAction != null)
                {
                    // Leaving proceeds only when the action resolves to true; false keeps the user
                    // on the page.
                    if (await finalPage.BackButtonShouldDiscardAction.Invoke())
                    {
                        if (Xamarin.Forms.Application.Current.MainPage is HomePage tempHomePage)
                        {
                            //If we are on an inner page pop it
                            if (tempHomePage.Detail is NavigationPage innerNavPage && innerNavPage.Navigation.NavigationStack.Count > 1)
                            {
                                await innerNavPage.Navigation.PopAsync();
                            }
                            //If there are modal pages pop the top one
                            else if (tempHomePage.Navigation.ModalStack.Count > 1)
                            {
                                await tempHomePage.Navigation.PopModalAsync();
                            }
                            //Don't keep the duplicate Pages
                            else if (tempHomePage.Detail.Title != HomeViewModel.DefaultTitle)
                            {
                                // With a single page on both stacks and a non-default title, back
                                // returns to the default menu page instead of leaving the app.
                                await PagePoolHelper.Instance.RedirectTo(HomeViewModel.DefaultMenuType, true);
                            }
                        }
                    }
                    // Once the page supplies a discard check, the back press is consumed here
                    // whether or not the check allows leaving. It never reaches DoBack.
                    return;
                }
            }

            // Without a discard check, DoBack lets Android's default back handling run. Otherwise
            // the two-press rule applies on the last page, and on any other page the press is
            // ignored.
            if (_currentApp.DoBack)
            {
                base.OnBackPressed();
            }
            else if (_currentApp.IsLastPage)
            {
                // Example: a press at 0 s shows the tip and records the time. Another press at 1.5
                // s is within two seconds and closes every activity in the task. A press at 3 s
                // instead shows the tip again and restarts the window.
                if (!_lastBackKeyDownTime.HasValue || (DateTime.Now - _lastBackKeyDownTime.Value) > new TimeSpan(0, 0, 2))
                {
                    Toast.MakeText(ApplicationContext, _currentApp.GetResource("QuitTip"), ToastLength.Short).Show();
                    _lastBackKeyDownTime = DateTime.Now;
                }
                else
                {
                    FinishAffinity();
                }
            }
        }

        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            ToolbarMenu = menu;
            // Tells subscribers the toolbar menu is ready. The sender is cast to object, so they
            // must subscribe with object as the sender type.
            MessagingCenter.Send(this as object, "AndroidToolbarDidUpdate");
            return base.OnPrepareOptionsMenu(menu);
        }

        protected override void OnDestroy()
        {
            // Stops the breadcrumb service if one is registered; Get returns null when none is,
            // and the call is skipped.
            DependencyService.Get<IBreadCrumbProcessor>()?.StopBreadCrumbService();
            base.OnDestroy();
            // The process is killed once the activity is destroyed, so the next launch starts from
            // a fresh process with no static state left over. A configuration change that Android
            // recreates the activity for keeps the process.
            if (!IsChangingConfigurations)
            {
                Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                // Only the home button is intercepted, and only when the detail stack holds more
                // than one page and the current page has a discard check. The check then runs
                // asynchronously on the main thread, and the method returns false without waiting
                // for it.
                if (((Xamarin.Forms.Application.Current.MainPage as HomePage)?.Detail as NavigationPage) is NavigationPage navigationPage && navigationPage.StackDepth > 1 && navigationPage.CurrentPage is BasePage finalPage && finalPage.BackButtonShouldDiscardAction != null)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                   {
                       // The stack size is checked again after the await because navigation may
                       // have changed while the check ran.
                       if (await finalPage.BackButtonShouldDiscardAction.Invoke() && finalPage.Navigation.NavigationStack.Count > 1)
                       {
                           await finalPage.Navigation.PopAsync();
                       }
                   });
                    return false;
                }
            }
            else
            {
                return base.OnOptionsItemSelected(item);
            }
            // Reached for the home button when no discard check applies, leaving it to the default
            // handling.
            return base.OnOptionsItemSelected(item);
        }

        public async void OnSuccess(Java.Lang.Object result)
        {
            // The token is read by calling the Java getToken method reflectively on the task
            // result; a null return leaves the stored token null.
            var token = result.Class.GetMethod("getToken").Invoke(result)?.ToString();
            DeviceInstallationService.Token = token;

            // A missing setting counts as enabled, so the device is installed unless the user
            // turned notifications off. Nothing is installed while no user is logged in.
            var isSettingFound = App.IoCContainer.Resolve<ISettingsService>().TryGetSettingValue<bool>(SettingGroup.UserPreferences, SettingKeyType.IsNotificationsEnabled, out var isNotificationsEnabled);
            if (App.LoggedInUser != null && (!isSettingFound || isNotificationsEnabled))
            {
                await NotificationRegistrationService.InstallDeviceAsync();
            }
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // The payload is a JSON string under the push-notification extra, deserialized to
            // PushNotification and passed to the action service. The as-cast yields null and skips
            // the call if the service does not implement INotificationActionService.
            if (intent.HasExtra("push-notification"))
            {
                if (intent?.Extras?.GetString("push-notification") is string pushNotification)
                {
                    var pushNotificationModel = JsonConvert.DeserializeObject<PushNotification>(pushNotification);
                    (NotificationActionService as INotificationActionService)?.TriggerAction(pushNotificationModel);
                }
            }
            // Runs for every new intent, whether or not it carried a payload.
            ProcessAllActiveNotifications();
        }

        private void ProcessAllActiveNotifications()
        {
            // Each notification still shown in the status bar that carries the same extra is
            // triggered too; none of them are dismissed here.
            var statusBarNotifications =  (GetSystemService(NotificationService) as NotificationManager)?.GetActiveNotifications();
            if (statusBarNotifications != null)
            {
                foreach (var statusBarNotification in statusBarNotifications)
                {
                    var pushNotificationString = statusBarNotification.Notification?.Extras?.GetString("push-notification");
                    if (pushNotificationString != null)
                    {
                        var pushNotification = JsonConvert.DeserializeObject<PushNotification>(pushNotificationString);
                        (NotificationActionService as INotificationActionService)?.TriggerAction(pushNotification);
                    }
                }
            }
        }
    }
}
