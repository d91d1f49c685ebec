/*
 * Maps the Android default locale to a .NET CultureInfo and applies a chosen culture to the
 * calling thread. The parameterless SetLocale converts the Android locale name and passes it to
 * SetLocale(string). That overload falls back to GetDefaultCultureInfo when the name cannot build
 * a culture.
 */
using Fenrelor.App.Interfaces;
using System.Globalization;
using System.Threading;
[assembly: Xamarin.Forms.Dependency(typeof(Fenrelor.App.Droid.Dependency.LocalizeService))]

namespace Fenrelor.App.Droid.Dependency
{
    public class LocalizeService : ILocalize
    {
        public CultureInfo GetDefaultCultureInfo()
        {
            var androidLocale = Java.Util.Locale.Default; // is like "de_DE"
            var netLanguage = androidLocale.ToString().Replace("_", "-"); // turns it into "de-DE"
            CultureInfo ci;

            try
            {
                ci = new CultureInfo(netLanguage);
            }
            catch (CultureNotFoundException)
            {
                // A script, as in "zh_CN_#Hans", makes no .NET name; the language alone does.
                ci = new CultureInfo(androidLocale.Language);
            }

            return ci;
        }

        public CultureInfo GetCurrentCultureInfo()
        {
            // Reads the UI culture of the thread that calls it, so it reflects SetLocale only when
            // both run on the same thread.
            return Thread.CurrentThread.CurrentUICulture;
        }

        public void SetLocale()
        {
            var androidLocale = Java.Util.Locale.Default; // is like "de_DE"
            var netLanguage = androidLocale.ToString().Replace("_", "-"); // turns it into "de-DE"

            SetLocale(netLanguage);
        }

        public void SetLocale(string locale)
        {
            CultureInfo localeCultureInfo;

            try
            {
                localeCultureInfo = new CultureInfo(locale);
            }
            catch
            {
                // Any failure, including a null or unknown name, falls back to the device's
                // default culture.
                localeCultureInfo = GetDefaultCultureInfo();
            }

            // Both the formatting culture and the resource culture change, and only for the
            // current thread.
            Thread.CurrentThread.CurrentCulture = localeCultureInfo;
            Thread.CurrentThread.CurrentUICulture = localeCultureInfo;
        }
    }    
}
