namespace ALTEVEL.App.Common.Enumerations
{
    /// <summary>
    /// The key of a setting within its group.
    /// </summary>
    public enum SettingKeyType
    {
        IsNotificationsEnabled
    }
}
