// Stands in for Google Play Services as Xamarin binds it (Android.Gms.Tasks, Android.Gms.Common,
// Android.Gms.Common.Apis, Android.Gms.Location), with only the members the Android head calls. The
// device's answers that differ between devices are settable state, healthy by default: Play Services
// availability (GoogleApiAvailability.Instance.AvailabilityResult) and the status of the device's
// location settings (LocationServices.LocationSettingsStatusCode). Results reach their callbacks on the
// main thread, after the call that asked for them has returned.
using System;
using Android.App;
using Android.Content;
using Android.Gms.Common.Apis;
using Android.OS;

namespace Android.Gms.Tasks
{
    public interface IOnSuccessListener
    {
        void OnSuccess(Java.Lang.Object result);
    }
}

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
        public const int ServiceVersionUpdateRequired = 2;
        public const int ServiceDisabled = 3;
        public const int ServiceInvalid = 9;
    }

    /// <summary>
    /// Whether Play Services can be used on the device.
    /// </summary>
    public class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        /// <summary>
        /// Stand-in state: the connection result the device gives, <see cref="ConnectionResult.Success"/> unless set.
        /// </summary>
        public int AvailabilityResult { get; set; } = ConnectionResult.Success;

        public int IsGooglePlayServicesAvailable(Context context) => AvailabilityResult;

        /// <summary>
        /// A missing, outdated, disabled or invalid Play Services is one the user can mend.
        /// </summary>
        public bool IsUserResolvableError(int errorCode) => errorCode == ConnectionResult.ServiceMissing
            || errorCode == ConnectionResult.ServiceVersionUpdateRequired
            || errorCode == ConnectionResult.ServiceDisabled
            || errorCode == ConnectionResult.ServiceInvalid;

        public string GetErrorString(int errorCode) => errorCode switch
        {
            ConnectionResult.Success => "SUCCESS",
            ConnectionResult.ServiceMissing => "SERVICE_MISSING",
            ConnectionResult.ServiceVersionUpdateRequired => "SERVICE_VERSION_UPDATE_REQUIRED",
            ConnectionResult.ServiceDisabled => "SERVICE_DISABLED",
            ConnectionResult.ServiceInvalid => "SERVICE_INVALID",
            _ => $"UNKNOWN_ERROR_CODE({errorCode})"
        };
    }
}

namespace Android.Gms.Common.Apis
{
    public class CommonStatusCodes : Java.Lang.Object
    {
        public const int Success = 0;
        public const int ResolutionRequired = 6;
    }

    /// <summary>
    /// An API a client can be built with.
    /// </summary>
    public sealed class Api : Java.Lang.Object
    {
        internal Api()
        {
        }
    }

    public class GoogleApiClient : Java.Lang.Object
    {
        private GoogleApiClient()
        {
        }

        /// <summary>
        /// Play Services is always reachable on the device, so connecting needs no work.
        /// </summary>
        public void Connect()
        {
        }

        public void Disconnect()
        {
        }

        public class Builder : Java.Lang.Object
        {
            public Builder(Context context)
            {
            }

            public Builder AddApi(Api api) => this;

            public GoogleApiClient Build() => new GoogleApiClient();
        }
    }

    public interface IResult
    {
        Statuses Status { get; }
    }

    public interface IResultCallback
    {
        void OnResult(Java.Lang.Object result);
    }

    /// <summary>
    /// Hands a typed result on to a .NET callback.
    /// </summary>
    public class ResultCallback<T> : Java.Lang.Object, IResultCallback
        where T : Java.Lang.Object
    {
        private readonly Action<T> _onResult;

        public ResultCallback(Action<T> onResult)
        {
            _onResult = onResult;
        }

        public void OnResult(Java.Lang.Object result) => _onResult((T)result);
    }

    /// <summary>
    /// A result that is delivered to its callback on the main thread.
    /// </summary>
    public class PendingResult : Java.Lang.Object
    {
        private readonly Java.Lang.Object _result;

        internal PendingResult(Java.Lang.Object result)
        {
            _result = result;
        }

        public void SetResultCallback(IResultCallback callback) => MainLooper.Post(() => callback.OnResult(_result));
    }

    /// <summary>
    /// The status of a call; one that needs the user carries the intent that lets them resolve it.
    /// </summary>
    public class Statuses : Java.Lang.Object
    {
        private readonly Intent _resolution;

        internal Statuses(int statusCode, Intent resolution)
        {
            StatusCode = statusCode;
            _resolution = resolution;
        }

        public int StatusCode { get; }

        public void StartResolutionForResult(Activity activity, int requestCode)
        {
            if (_resolution != null)
            {
                activity.StartActivityForResult(_resolution, requestCode);
            }
        }
    }
}

namespace Android.Gms.Location
{
    public class LocationSettingsStatusCodes : CommonStatusCodes
    {
        public const int SettingsChangeUnavailable = 8502;
    }

    public class LocationRequest : Java.Lang.Object
    {
        public const int PriorityHighAccuracy = 100;

        private LocationRequest()
        {
        }

        public static LocationRequest Create() => new LocationRequest();

        public LocationRequest SetPriority(int priority) => this;
    }

    public class LocationSettingsRequest : Java.Lang.Object
    {
        private LocationSettingsRequest()
        {
        }

        public class Builder : Java.Lang.Object
        {
            public Builder AddLocationRequest(LocationRequest request) => this;

            public LocationSettingsRequest Build() => new LocationSettingsRequest();
        }
    }

    public class LocationSettingsResult : Java.Lang.Object, IResult
    {
        internal LocationSettingsResult(Statuses status)
        {
            Status = status;
        }

        public Statuses Status { get; }
    }

    public interface ISettingsApi
    {
        PendingResult CheckLocationSettings(GoogleApiClient client, LocationSettingsRequest locationSettingsRequest);
    }

    public static class LocationServices
    {
        public static Api API { get; } = new Api();

        public static ISettingsApi SettingsApi { get; } = new DeviceSettingsApi();

        /// <summary>
        /// Stand-in state: the status the device's location settings give a check,
        /// <see cref="CommonStatusCodes.Success"/> unless set.
        /// </summary>
        public static int LocationSettingsStatusCode { get; set; } = CommonStatusCodes.Success;

        /// <summary>
        /// Answers a check with the device's status; a status that needs the user comes with the
        /// intent that opens the location settings.
        /// </summary>
        private sealed class DeviceSettingsApi : ISettingsApi
        {
            public PendingResult CheckLocationSettings(GoogleApiClient client, LocationSettingsRequest locationSettingsRequest)
            {
                var statusCode = LocationSettingsStatusCode;
                var resolution = statusCode == CommonStatusCodes.ResolutionRequired
                    ? new Intent(Android.Provider.Settings.ActionLocationSourceSettings, null)
                    : null;
                return new PendingResult(new LocationSettingsResult(new Statuses(statusCode, resolution)));
            }
        }
    }
}
