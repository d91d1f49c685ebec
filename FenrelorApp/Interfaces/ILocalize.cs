using System.Globalization;

namespace Fenrelor.App.Interfaces
{
    /// <summary>
    /// Reads and sets the culture the app uses.
    /// </summary>
    public interface ILocalize
    {
        CultureInfo GetDefaultCultureInfo();

        CultureInfo GetCurrentCultureInfo();

        void SetLocale();

        void SetLocale(string locale);
    }
}
