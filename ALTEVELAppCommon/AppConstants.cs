namespace ALTEVEL.App.Common
{
    /// <summary>
    /// Fixed names that the apps share.
    /// </summary>
    public static class AppConstants
    {
        /// <summary>
        /// Name of the cache folder that holds the downloaded employee icons.
        /// </summary>
        public const string EmployeeIconCacheFolderName = "EmployeeIcons";
    }
}
