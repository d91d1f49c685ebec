using System;

namespace ALTEVEL.Common.PubSub
{
    /// <summary>
    /// Simplified Subscriber Client interface for subscribing to a channel.
    /// </summary>
    public interface ISimpleSubscriberClient
    {
        /// <summary>
        /// Subscribes to given message on the given channel so it can be sent to
        /// all the subscribers for that channel.
        /// </summary>
        /// <param name="channel">The channel being subscribed to.</param>
        /// <param name="callback">The callback to invoke when a message is received on given channel.</param>
        void Subscribe(string channel, Action<string, string> callback);
    }
}
