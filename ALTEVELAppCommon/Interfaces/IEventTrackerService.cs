namespace ALTEVEL.App.Common.Interfaces
{
    /// <summary>
    /// Records a named event of the app, such as a service starting or stopping.
    /// </summary>
    public interface IEventTrackerService
    {
        void TrackEvent(string eventName);
    }
}
