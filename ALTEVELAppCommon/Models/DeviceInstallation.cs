using System.Collections.Generic;

namespace ALTEVEL.App.Common.Models
{
    /// <summary>
    /// A device registered for push notifications: its id, the push platform, the channel (token)
    /// the notifications are sent to and the tags they are targeted by.
    /// </summary>
    public class DeviceInstallation
    {
        public string InstallationId { get; set; }

        public string Platform { get; set; }

        public string PushChannel { get; set; }

        /// <summary>
        /// Never null, so tags can be added straight away.
        /// </summary>
        public List<string> Tags { get; set; } = new List<string>();
    }
}
