namespace ALTEVEL.App.Common.Enumerations
{
    /// <summary>
    /// The group a setting belongs to.
    /// </summary>
    public enum SettingGroup
    {
        UserPreferences
    }
}
