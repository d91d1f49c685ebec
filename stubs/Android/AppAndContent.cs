// Stands in for Mono.Android's Android.App, Android.Content (with .PM and .Res), Android.Provider,
// Android.Net and Android.Service.Notification: activities, services, intents and the package, content
// and notification services of one device, with only the members the Android head calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public string Theme { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    /// <summary>
    /// The application object. Its context answers for the whole app.
    /// </summary>
    public class Application : Android.Content.Context
    {
        private static Application _context;

        public static Android.Content.Context Context => _context ?? (_context = new Application());

        public override Android.Content.Context ApplicationContext => this;
    }

    /// <summary>
    /// A screen of the app. Android drives its lifecycle through <see cref="Instrumentation"/>; a finish
    /// is written to the console.
    /// </summary>
    public class Activity : Android.Content.Context
    {
        private readonly List<(Intent Intent, int RequestCode)> _startedForResult = new List<(Intent Intent, int RequestCode)>();
        private Window _window;
        private IMenu _menu;

        public Window Window => _window ?? (_window = new Window(this));

        public bool IsFinishing { get; private set; }

        /// <summary>
        /// True while Android destroys the activity to create it anew for a configuration change;
        /// stand-in state, set by the caller that plays that change.
        /// </summary>
        public bool IsChangingConfigurations { get; set; }

        /// <summary>
        /// Stand-in state: the intents started for a result, with their request codes, oldest first.
        /// </summary>
        public IReadOnlyList<(Intent Intent, int RequestCode)> StartedForResult => _startedForResult;

        protected internal virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected internal virtual void OnStart()
        {
        }

        protected internal virtual void OnResume()
        {
        }

        protected internal virtual void OnPause()
        {
        }

        protected internal virtual void OnStop()
        {
        }

        protected internal virtual void OnDestroy()
        {
        }

        protected internal virtual void OnNewIntent(Intent intent)
        {
        }

        public virtual void OnBackPressed() => Finish();

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        /// <summary>
        /// Creates the options menu the first time, then has the activity prepare it, as Android does
        /// before showing it.
        /// </summary>
        public void InvalidateOptionsMenu()
        {
            if (_menu == null)
            {
                _menu = new Menu();
                OnCreateOptionsMenu(_menu);
            }

            OnPrepareOptionsMenu(_menu);
        }

        public void SetContentView(View view) => Window.SetContentView(view);

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            _startedForResult.Add((intent, requestCode));
            Console.WriteLine($"{GetType().Name} started {intent.Action} for result {requestCode}");
        }

        public void Finish()
        {
            IsFinishing = true;
            Console.WriteLine($"{GetType().Name} finished");
        }

        public void FinishAffinity()
        {
            IsFinishing = true;
            Console.WriteLine($"{GetType().Name} finished with the activities below it");
        }
    }

    /// <summary>
    /// Calls an activity's lifecycle methods, as the system does when it runs the activity, and lets a
    /// caller off the main thread run work there and wait for it to go idle.
    /// </summary>
    public class Instrumentation : Java.Lang.Object
    {
        /// <summary>
        /// Runs the work on the main thread and returns when it is done; what it throws is thrown here.
        /// </summary>
        public void RunOnMainSync(Action runner) => MainLooper.RunAndWait(runner);

        /// <summary>
        /// Returns when the main thread has nothing left to run.
        /// </summary>
        public void WaitForIdleSync() => MainLooper.WaitForIdle();

        public void CallActivityOnCreate(Activity activity, Bundle icicle) => activity.OnCreate(icicle);

        public void CallActivityOnStart(Activity activity) => activity.OnStart();

        public void CallActivityOnResume(Activity activity) => activity.OnResume();

        public void CallActivityOnPause(Activity activity) => activity.OnPause();

        public void CallActivityOnStop(Activity activity) => activity.OnStop();

        public void CallActivityOnDestroy(Activity activity) => activity.OnDestroy();

        public void CallActivityOnNewIntent(Activity activity, Intent intent) => activity.OnNewIntent(intent);
    }

    public enum StartCommandResult
    {
        NotSticky = 2,
        Sticky = 1
    }

    [Flags]
    public enum StartCommandFlags
    {
        Redelivery = 1,
        Retry = 2
    }

    /// <summary>
    /// A background component. <see cref="Android.Content.Context.StartForegroundService"/> creates and
    /// starts it on the main thread; <see cref="Android.Content.Context.StopService"/> destroys it there.
    /// </summary>
    public abstract class Service : Android.Content.Context
    {
        private int? _foregroundId;

        public abstract IBinder OnBind(Intent intent);

        public virtual void OnCreate()
        {
        }

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

        public virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Marks the service as foreground and shows its ongoing notification, which, as from Android 8,
        /// must be on a channel created before.
        /// </summary>
        public void StartForeground(int id, Notification notification)
        {
            var notificationManager = (NotificationManager)GetSystemService(NotificationService);
            if (notificationManager.GetNotificationChannel(notification.ChannelId) == null)
            {
                throw new InvalidOperationException($"Bad notification for startForeground: invalid channel for service notification: {notification.ChannelId}");
            }

            _foregroundId = id;
            notificationManager.Notify(id, notification);
        }

        public void StopForeground(bool removeNotification)
        {
            if (removeNotification && _foregroundId.HasValue)
            {
                ((NotificationManager)GetSystemService(NotificationService)).Cancel(_foregroundId.Value);
            }

            _foregroundId = null;
        }
    }

    public enum NotificationImportance
    {
        Low = 2
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
        }

        public string Id { get; }
    }

    /// <summary>
    /// A notification; its title travels in its extras under "android.title", as on Android.
    /// </summary>
    public sealed class Notification : Java.Lang.Object
    {
        private Notification(string channelId, Bundle extras)
        {
            ChannelId = channelId;
            Extras = extras;
        }

        public string ChannelId { get; }

        public Bundle Extras { get; }

        public class Builder : Java.Lang.Object
        {
            private readonly Bundle _extras = new Bundle();
            private readonly string _channelId;

            public Builder(Android.Content.Context context, string channelId)
            {
                _channelId = channelId;
            }

            public Builder SetContentTitle(string title)
            {
                _extras.PutString("android.title", title);
                return this;
            }

            public Builder SetExtras(Bundle extras)
            {
                foreach (var key in extras.KeySet())
                {
                    _extras.PutString(key, extras.GetString(key));
                }

                return this;
            }

            /// <summary>
            /// The status bar of this device shows no icons.
            /// </summary>
            public Builder SetSmallIcon(int icon) => this;

            public Notification Build() => new Notification(_channelId, _extras);
        }
    }

    /// <summary>
    /// The status bar's notifications of the app and the channels they are shown on.
    /// </summary>
    public class NotificationManager : Java.Lang.Object
    {
        private readonly SortedDictionary<int, Notification> _active = new SortedDictionary<int, Notification>();
        private readonly Dictionary<string, NotificationChannel> _channels = new Dictionary<string, NotificationChannel>();

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (_channels)
            {
                _channels[channel.Id] = channel;
            }
        }

        /// <summary>
        /// The channel of that id, or null when none was created.
        /// </summary>
        public NotificationChannel GetNotificationChannel(string channelId)
        {
            lock (_channels)
            {
                return _channels.GetValueOrDefault(channelId);
            }
        }

        public void Notify(int id, Notification notification)
        {
            lock (_active)
            {
                _active[id] = notification;
            }
        }

        public void Cancel(int id)
        {
            lock (_active)
            {
                _active.Remove(id);
            }
        }

        public Android.Service.Notification.StatusBarNotification[] GetActiveNotifications()
        {
            lock (_active)
            {
                return _active.Select(n => new Android.Service.Notification.StatusBarNotification(n.Key, n.Value)).ToArray();
            }
        }
    }
}

namespace Android.Service.Notification
{
    /// <summary>
    /// A notification that is showing in the status bar.
    /// </summary>
    public class StatusBarNotification : Java.Lang.Object
    {
        internal StatusBarNotification(int id, Android.App.Notification notification)
        {
            Id = id;
            Notification = notification;
        }

        public int Id { get; }

        public Android.App.Notification Notification { get; }
    }
}

namespace Android.Content
{
    /// <summary>
    /// The app's access to the device: its system services, packages, resources and components.
    /// Services run on the main thread in the order they are started and stopped.
    /// </summary>
    public abstract class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";

        private static readonly Dictionary<string, Java.Lang.Object> _systemServices = new Dictionary<string, Java.Lang.Object>();
        private static readonly Dictionary<Type, Android.App.Service> _runningServices = new Dictionary<Type, Android.App.Service>();
        private static int _lastStartId;
        private readonly List<Intent> _startedActivities = new List<Intent>();

        public virtual Context ApplicationContext => Android.App.Application.Context;

        public ContentResolver ContentResolver => ContentResolver.Device;

        public PackageManager PackageManager => PackageManager.Device;

        public string PackageName => PackageManager.Device.ManifestPackageName;

        public Resources Resources => Resources.System;

        /// <summary>
        /// Stand-in state: the intents this context has started activities with, oldest first.
        /// </summary>
        public IReadOnlyList<Intent> StartedActivities => _startedActivities;

        public Java.Lang.Object GetSystemService(string name)
        {
            lock (_systemServices)
            {
                if (!_systemServices.TryGetValue(name, out var service))
                {
                    service = name switch
                    {
                        InputMethodService => new Android.Views.InputMethods.InputMethodManager(),
                        NotificationService => new Android.App.NotificationManager(),
                        _ => null
                    };
                    _systemServices[name] = service;
                }

                return service;
            }
        }

        public void StartActivity(Intent intent)
        {
            _startedActivities.Add(intent);
            Console.WriteLine($"{GetType().Name} started {intent.Action} {intent.Data}");
        }

        /// <summary>
        /// Creates the service class the intent names when it is not running, then hands it the
        /// start command; both happen on the main thread.
        /// </summary>
        public void StartForegroundService(Intent service)
        {
            Android.App.Service instance;
            bool isNew;
            lock (_runningServices)
            {
                isNew = !_runningServices.TryGetValue(service.ComponentType, out instance);
                if (isNew)
                {
                    instance = (Android.App.Service)Activator.CreateInstance(service.ComponentType);
                    _runningServices[service.ComponentType] = instance;
                }
            }

            var startId = Interlocked.Increment(ref _lastStartId);
            MainLooper.Post(() =>
            {
                if (isNew)
                {
                    instance.OnCreate();
                }

                instance.OnStartCommand(service, 0, startId);
            });
        }

        /// <summary>
        /// Destroys the running service the intent names, on the main thread. Answers whether it was running.
        /// </summary>
        public bool StopService(Intent service)
        {
            Android.App.Service instance;
            lock (_runningServices)
            {
                if (!_runningServices.Remove(service.ComponentType, out instance))
                {
                    return false;
                }
            }

            MainLooper.Post(instance.OnDestroy);
            return true;
        }
    }

    /// <summary>
    /// A request to start a component: a class of the app, or an action on a URI.
    /// </summary>
    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";

        private Bundle _extras;

        public Intent()
        {
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        public string Action { get; }

        public Android.Net.Uri Data { get; }

        internal Type ComponentType { get; }

        /// <summary>
        /// The extras, or null when none was put.
        /// </summary>
        public Bundle Extras => _extras;

        public bool HasExtra(string name) => _extras?.ContainsKey(name) == true;

        public Intent PutExtra(string name, string value)
        {
            (_extras ?? (_extras = new Bundle())).PutString(name, value);
            return this;
        }
    }

    /// <summary>
    /// The device's content, here its secure settings; the Android id is drawn once per device.
    /// </summary>
    public class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Device = new ContentResolver();

        private readonly Dictionary<string, string> _secureSettings = new Dictionary<string, string>
        {
            [Android.Provider.Settings.Secure.AndroidId] = Random.Shared.NextInt64().ToString("x16")
        };

        internal string GetSecureSetting(string name) => _secureSettings.TryGetValue(name, out var value) ? value : null;
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    [Flags]
    public enum PackageInfoFlags
    {
        MetaData = 128
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        internal ApplicationInfo(Bundle metaData)
        {
            MetaData = metaData;
        }

        /// <summary>
        /// The application's meta-data, or null when it has none or it was not asked for.
        /// </summary>
        public Bundle MetaData { get; }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; internal set; }

        public int VersionCode { get; internal set; }
    }

    /// <summary>
    /// The installed app's package, read from the AndroidManifest.xml shipped beside the app
    /// (Properties/AndroidManifest.xml in the output folder).
    /// </summary>
    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Device = new PackageManager();

        private static readonly XNamespace _androidNamespace = "http://schemas.android.com/apk/res/android";
        private readonly Lazy<XElement> _manifest = new Lazy<XElement>(
            () => XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "AndroidManifest.xml")).Root);
        private readonly Dictionary<string, string> _metaDataOverrides = new Dictionary<string, string>();

        internal string ManifestPackageName => (string)_manifest.Value.Attribute("package");

        public ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags)
        {
            Bundle metaData = null;
            if (flags.HasFlag(PackageInfoFlags.MetaData))
            {
                foreach (var item in _manifest.Value.Elements("application").Elements("meta-data"))
                {
                    (metaData ?? (metaData = new Bundle())).PutString((string)item.Attribute(_androidNamespace + "name"), (string)item.Attribute(_androidNamespace + "value"));
                }

                foreach (var item in _metaDataOverrides)
                {
                    (metaData ?? (metaData = new Bundle())).PutString(item.Key, item.Value);
                }
            }

            return new ApplicationInfo(metaData);
        }

        /// <summary>
        /// Stand-in state: gives the application's meta-data of that name this value from now on, in
        /// place of the manifest's, e.g. to point a server address at this machine.
        /// </summary>
        public void SetMetaData(string name, string value) => _metaDataOverrides[name] = value;

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) => new PackageInfo
        {
            VersionName = (string)_manifest.Value.Attribute(_androidNamespace + "versionName"),
            VersionCode = (int?)_manifest.Value.Attribute(_androidNamespace + "versionCode") ?? 0
        };
    }
}

namespace Android.Content.Res
{
    /// <summary>
    /// The device's resources; every context shares the one display.
    /// </summary>
    public class Resources : Java.Lang.Object
    {
        public static Resources System { get; } = new Resources();

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";

        public static class Secure
        {
            public const string AndroidId = "android_id";

            public static string GetString(ContentResolver resolver, string name) => resolver.GetSecureSetting(name);
        }
    }
}

namespace Android.Net
{
    /// <summary>
    /// A URI as Android parses it: the string kept as given.
    /// </summary>
    public sealed class Uri : Java.Lang.Object
    {
        private readonly string _uriString;

        private Uri(string uriString)
        {
            _uriString = uriString;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => _uriString;
    }
}
