namespace ALTEVEL.Common.PubSub
{
    /// <summary>
    /// Simplified Publisher Client interface for publishing a message.
    /// </summary>
    public interface ISimplePublisherClient
    {
        /// <summary>
        /// Publishes given message on the given channel so it can be sent to
        /// all the subscribers for that channel.
        /// </summary>
        /// <param name="channel">The channel being published.</param>
        /// <param name="message">The message being sent.</param>
        void Publish(string channel, string message);
    }
}
