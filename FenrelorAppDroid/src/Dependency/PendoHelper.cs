/*
 * Registers an implementation of the helper interface whose Init takes an optional user and tenant
 * and does nothing with them.
 */
using Android.App;
using ALTEVEL.App.Common.Models;
using Fenrelor.App.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(Fenrelor.App.Droid.Dependency.PendoHelper))]

namespace Fenrelor.App.Droid.Dependency
{
    public class PendoHelper : IPendoHelper
    {
        public static Activity Activity;

        public void Init(User user = null, Tenant tenant = null)
        {
        }
    }
}
