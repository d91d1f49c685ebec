/*
 * Checks whether the device's location settings meet a high-accuracy request. If the platform
 * reports that the user must change them, it shows the system resolution dialog over the current
 * activity. The check runs through a Google API client built on the Forms context. The answer
 * arrives later in a result callback, so the method returns before any dialog appears.
 */
using Android.Gms.Common.Apis;
using Android.Gms.Location;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using Fenrelor.App.Extensions;
using Fenrelor.App.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(Fenrelor.App.Droid.Dependency.LaunchLocationSettingsDroid))]

namespace Fenrelor.App.Droid.Dependency
{
    public class LaunchLocationSettingsDroid : ILaunchLocationSettings
    {
        public void LaunchLocationSettings()
        {
            var locationRequest = LocationRequest.Create();
            locationRequest.SetPriority(LocationRequest.PriorityHighAccuracy);
            var builder = new LocationSettingsRequest.Builder().AddLocationRequest(locationRequest);

            var googleAPIClient = new GoogleApiClient.Builder(Forms.Context).AddApi(LocationServices.API).Build();
            googleAPIClient.Connect();
            var pendingResult = LocationServices.SettingsApi.CheckLocationSettings(googleAPIClient, builder.Build());
            pendingResult.SetResultCallback(new ResultCallback<LocationSettingsResult>(result =>
           {
               // The client is disconnected as soon as any result arrives, before its status is
               // examined.
               googleAPIClient.Disconnect();
               var status = result.Status;
               // Only ResolutionRequired is handled; success and every other status code end the
               // callback without action.
               switch (status.StatusCode)
               {
                   case LocationSettingsStatusCodes.ResolutionRequired:
                       try
                       {
                           // Show the dialog by calling startResolutionForResult(),  
                           // and check the result in onActivityResult().
                           status.StartResolutionForResult(CrossCurrentActivity.Current.Activity, 199);
                       }
                       catch (System.Exception e)
                       {
                           // If the dialog fails to launch, the exception goes to the Report
                           // extension and no dialog is shown.
                           e.Report();
                       }
                       break;
               }
           }));
        }
    }
}
