// Stands in for Plugin.CurrentActivity, Plugin.Permissions, Rg.Plugins.Popup and
// Microsoft.AppCenter.Distribute, with only the members the Android head calls. Nothing in the app opens
// a popup, so the popup stand-in leaves every back press to the activity; there are no releases to
// compare, so an update check only says on the console that it was asked for.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }

        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();

        /// <summary>
        /// Keeps the activity the app last started with.
        /// </summary>
        private sealed class CurrentActivityImplementation : ICurrentActivity
        {
            public Activity Activity { get; set; }

            public void Init(Activity activity, Bundle bundle) => Activity = activity;
        }
    }
}

namespace Plugin.Permissions
{
    public class PermissionsSettings
    {
        public string LocationWhenInUseIOSMessageKey { get; set; }
    }

    /// <summary>
    /// Keeps the settings of permission requests and the answers Android forwards for them.
    /// </summary>
    public class PermissionsImplementation
    {
        private readonly Dictionary<string, Permission> _grantResults = new Dictionary<string, Permission>();

        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        public PermissionsSettings Settings { get; } = new PermissionsSettings();

        /// <summary>
        /// Stand-in state: the last answer forwarded for each permission.
        /// </summary>
        public IReadOnlyDictionary<string, Permission> GrantResults => _grantResults;

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            for (var i = 0; i < permissions.Length && i < grantResults.Length; i++)
            {
                _grantResults[permissions[i]] = grantResults[i];
            }
        }
    }

    public static class CrossPermissions
    {
        public static PermissionsImplementation Current => PermissionsImplementation.Current;
    }
}

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static Context Context { get; private set; }

        public static void Init(Context context) => Context = context;

        /// <summary>
        /// Answers whether an open popup took the press; none is ever open, so the handler, when given,
        /// runs and the answer is false.
        /// </summary>
        public static bool SendBackPressed(Action backPressedHandler = null)
        {
            backPressedHandler?.Invoke();
            return false;
        }
    }
}

namespace Microsoft.AppCenter.Distribute
{
    public static class Distribute
    {
        private static bool _isEnabled;

        public static Task SetEnabledAsync(bool enabled)
        {
            _isEnabled = enabled;
            return Task.CompletedTask;
        }

        public static Task<bool> IsEnabledAsync() => Task.FromResult(_isEnabled);

        public static void CheckForUpdate()
        {
            Console.WriteLine(_isEnabled ? "Distribute: update check asked for" : "Distribute: disabled, no update check");
        }
    }
}
