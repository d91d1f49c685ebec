using ALTEVEL.App.Common.Enumerations;

namespace Fenrelor.App.Interfaces
{
    /// <summary>
    /// Reads the app's settings.
    /// </summary>
    public interface ISettingsService
    {
        bool TryGetSettingValue<T>(SettingGroup group, SettingKeyType key, out T value);
    }
}
