namespace Fenrelor.App.Interfaces
{
    /// <summary>
    /// Asks the user to turn on the location settings the app needs.
    /// </summary>
    public interface ILaunchLocationSettings
    {
        void LaunchLocationSettings();
    }
}
