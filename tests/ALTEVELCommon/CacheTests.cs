/*
 * Checks the in-memory refresh cache and its distributed-flush variant through their public calls:
 * read-back of generated and set values under keys that differ only in case, a due refresh that
 * returns the old value while the new one is fetched, and eviction across two instances joined by
 * the in-process Bus.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ALTEVEL.Common.Cache;
using ALTEVEL.Common.PubSub;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Enterprise.Tests.Common
{
    public class CacheTests
    {
        [Fact]
        public void GetOrAdd_CachesGeneratedValue_SetIsReadBack_RemoveRegenerates()
        {
            var cache = new InMemoryRefreshCache();

            Assert.Equal(1, cache.GetOrAdd("Key", () => 1));
            // "key" differs from "Key" only in case, yet the cached 1 comes back and the generator
            // returning 2 is not used, so keys are expected to compare without regard to case.
            Assert.Equal(1, cache.GetOrAdd("key", () => 2));

            cache.Set("KEY", 5);
            Assert.Equal(5, cache.GetOrAdd("key", () => 3));

            cache.Remove("Key");
            Assert.Equal(4, cache.GetOrAdd("key", () => 4));
        }

        [Fact]
        public async Task GetOrAdd_DueRefresh_ReturnsOldValueAndBringsNew()
        {
            // Set, unlike a first GetOrAdd, starts no refresh of its own that could land after the new value.
            var cache = new InMemoryRefreshCache();
            cache.Set("refresh", "old");
            // A negative refresh interval makes the entry already due, so the next lookup takes
            // the refresh path.
            cache.CacheRefresh = TimeSpan.FromMinutes(-1);

            Assert.Equal("old", cache.GetOrAdd("refresh", () => "new"));

            // With a two-minute interval the polling lookups below are no longer due, so their
            // generator returning "other" cannot replace the refreshed value; the loop polls every
            // 50 ms for at most 30 seconds.
            cache.CacheRefresh = TimeSpan.FromMinutes(2);
            // Awaiting frees this thread, so the refresh queued from it need not wait for another one.
            for (var waited = 0; waited < 30000 && cache.GetOrAdd("refresh", () => "other") != "new"; waited += 50)
            {
                await Task.Delay(50);
            }
            Assert.Equal("new", cache.GetOrAdd("refresh", () => "other"));
        }

        [Fact]
        public void DistributedFlush_SetAndRemoveEvictKeyOnOtherInstanceOnly()
        {
            var bus = new Bus();
            var first = new InMemoryRefreshCacheWithDistributedFlush(bus, bus, NullLogger<InMemoryRefreshCacheWithDistributedFlush>.Instance) { InstanceIdentifier = "NodeA" };
            var second = new InMemoryRefreshCacheWithDistributedFlush(bus, bus, NullLogger<InMemoryRefreshCacheWithDistributedFlush>.Instance) { InstanceIdentifier = "NodeB" };
            first.GetOrAdd("Shared", () => 1);
            second.GetOrAdd("Shared", () => 1);

            first.GetOrAdd("Site:1", () => 1);
            second.GetOrAdd("Site:1", () => 1);

            first.Set("Shared", 2);
            first.Remove("Site:1");

            Assert.Equal(2, first.GetOrAdd("Shared", () => 3));
            // "Shared" was evicted on the second instance by the message the first one published,
            // so its generator runs and gives 3; the first still holds 2 even though Bus also
            // hands the message back to it.
            Assert.Equal(3, second.GetOrAdd("Shared", () => 3));
            Assert.Equal(3, second.GetOrAdd("Site:1", () => 3));
        }

        /// <summary>
        /// Hands each published message to every subscriber of its channel at once.
        /// </summary>
        private class Bus : ISimplePublisherClient, ISimpleSubscriberClient
        {
            private readonly List<(string Channel, Action<string, string> Callback)> _subscribers = new List<(string, Action<string, string>)>();

            public void Publish(string channel, string message) => _subscribers.FindAll(s => s.Channel == channel).ForEach(s => s.Callback(channel, message));

            public void Subscribe(string channel, Action<string, string> callback) => _subscribers.Add((channel, callback));
        }
    }
}
