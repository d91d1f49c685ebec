using System;
using ALTEVEL.App.Common.Interfaces;

namespace Fenrelor.App.Services
{
    /// <summary>
    /// Writes each tracked event to the console.
    /// </summary>
    public class EventTrackerService : IEventTrackerService
    {
        public void TrackEvent(string eventName)
        {
            Console.WriteLine($"Event: {eventName}");
        }
    }
}
