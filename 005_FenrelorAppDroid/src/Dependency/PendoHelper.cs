using Android.App;
using AE.App.Common.Models;
using Fenrelor.App.Interfaces;

namespace Fenrelor.App.Droid.Dependency
{
    /// <summary>
    /// Activity is static, so a single value is shared by every instance.
    /// </summary>
    public class PendoHelper : IPendoHelper
    {
        public static Activity Activity;

        public void Init(User user = null, Tenant tenant = null)
        {
        }
    }
}
