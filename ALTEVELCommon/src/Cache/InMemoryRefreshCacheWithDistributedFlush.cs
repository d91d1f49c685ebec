using ALTEVEL.Common.PubSub;
using Microsoft.Extensions.Logging;
using System;

namespace ALTEVEL.Common.Cache
{
    /// <summary>
    /// Extends the base cache to flush its cache when it is updated by
    /// publishing a CacheUpdated message. Also, subscribes to this message for
    /// it to know when to flush the information in its cache.
    /// </summary>
    public class InMemoryRefreshCacheWithDistributedFlush : InMemoryRefreshCache
    {
        private readonly ILogger<InMemoryRefreshCacheWithDistributedFlush> _logger;

        /// <summary>
        /// Tags outgoing messages so this instance can recognise and skip its own updates.
        /// </summary>
        private string _instanceIdentifier;

        public string InstanceIdentifier
        {
            get => _instanceIdentifier;
            set
            {
                _instanceIdentifier = value;
                _logger.LogInformation("Set InstanceIdentifier = {instance}", _instanceIdentifier);
            }
        }

        public InMemoryRefreshCacheWithDistributedFlush(
            ISimplePublisherClient publisherClient,
            ISimpleSubscriberClient subscriberClient,
            ILogger<InMemoryRefreshCacheWithDistributedFlush> logger)
        {
            _logger = logger;

            // Defaults to the machine name, so two caches on one machine share the same identifier
            // and ignore each other's messages.
            InstanceIdentifier = Environment.MachineName;

            // Every local Set or Remove publishes the key, prefixed by this instance's identifier.
            _cacheItemRemovedAction = (string cacheKey) =>
            {
                publisherClient.Publish("ALTEVEL.CacheUpdated", CacheUpdatedMessage.Create(InstanceIdentifier, cacheKey));
            };

            subscriberClient.Subscribe("ALTEVEL.CacheUpdated", ProcessCacheUpdatedMessage);
        }

        private void ProcessCacheUpdatedMessage(string channel, string message)
        {
            if (channel != "ALTEVEL.CacheUpdated")
            {
                return;
            }

            // The message is identifier:key; only the first colon splits, so a key may hold colons.
            var messageSplit = message.Split(new[] { ':' }, 2);

            if (messageSplit.Length != 2 || string.Equals(messageSplit[0], InstanceIdentifier, StringComparison.OrdinalIgnoreCase)) //Don't remove cacheKeys from ourself (this instance updated it, so it's up to date)
            {
                _logger.LogDebug("{instanceIdentifier}: ignoring CacheKey update ({message})", InstanceIdentifier, message);
                return;
            }

            _logger.LogDebug("{instanceIdentifier}: removing CacheKey ({cacheKey})", InstanceIdentifier, messageSplit[1]);

            // The key arrives already lowercased, and notify is false so the removal is not
            // published again.
            RemoveByCacheKey(messageSplit[1], false);
        }
    }
}
