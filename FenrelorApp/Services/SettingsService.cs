using Xamarin.Forms;
using ALTEVEL.App.Common.Enumerations;
using Fenrelor.App.Interfaces;

namespace Fenrelor.App.Services
{
    /// <summary>
    /// Reads the settings kept in the current application's Properties, under "Group.Key".
    /// </summary>
    public class SettingsService : ISettingsService
    {
        public bool TryGetSettingValue<T>(SettingGroup group, SettingKeyType key, out T value)
        {
            if (Application.Current.Properties.TryGetValue($"{group}.{key}", out var storedValue) && storedValue is T typedValue)
            {
                value = typedValue;
                return true;
            }

            value = default;
            return false;
        }
    }
}
