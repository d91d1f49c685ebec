/*
 * Runs the common library's jobs one after another and prints a line or two for each. It fetches a
 * token over HTTP and decodes it, reads and refreshes a cache, and links two flushing caches
 * through one in-process bus. It then sends mail to a local SMTP server and prints date and type
 * conversions. Nothing is caught, so a failing step ends the run.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Mail;
using System.Threading;
using System.Threading.Tasks;
using ALTEVEL.Common.Auth;
using ALTEVEL.Common.Cache;
using ALTEVEL.Common.Emails;
using ALTEVEL.Common.Enums;
using ALTEVEL.Common.PubSub;
using Microsoft.Extensions.Logging.Abstractions;
using netDumbster.smtp;
using Newtonsoft.Json.Linq;

namespace ALTEVEL.Common.Example
{
    /// <summary>
    /// Runs the jobs of the common library; the first argument is the address of the sign-in
    /// stand-in (stubs/WebApi), e.g. http://127.0.0.1:5080.
    /// </summary>
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var authority = args.Length > 0 ? args[0] : "http://127.0.0.1:5080";

            using (var http = new HttpClient())
            {
                var form = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    ["subject"] = "42", ["name"] = "alice", ["role"] = "admin", ["audience"] = "api", ["lifetime"] = "300"
                });
                var reply = await http.PostAsync(authority + "/connect/token", form);
                // EnsureSuccessStatusCode throws HttpRequestException on a non-success reply, so
                // an unreachable server ends the run here.
                var token = (string)JObject.Parse(await reply.EnsureSuccessStatusCode().Content.ReadAsStringAsync())["access_token"];
                var principal = await TokenUtilities.DecodeJwt(token, "api", authority, authority);
                Console.WriteLine($"Token: name={principal.Identity.Name}, admin={principal.IsInRole("admin")}");
                // The same token is decoded again for the audience other, and only whether that
                // result is null is printed.
                Console.WriteLine($"Token for another audience gives null: {await TokenUtilities.DecodeJwt(token, "other", authority, authority) == null}");
            }

            // CacheRefresh starts at minus one minute and is raised to two minutes after the first
            // reads. The generators return 10 and 11, so the output shows which one made the
            // value.
            var cache = new InMemoryRefreshCache { CacheRefresh = TimeSpan.FromMinutes(-1) };
            Console.WriteLine($"Cache: generated {cache.GetOrAdd("Price", () => 10)}, due refresh still gives {cache.GetOrAdd("Price", () => 11)}");
            cache.CacheRefresh = TimeSpan.FromMinutes(2);
            // SpinUntil polls for up to 5000 ms until the value is 11. Its false result on timeout
            // is ignored, and the next line prints whatever the cache then holds.
            SpinWait.SpinUntil(() => cache.GetOrAdd("Price", () => 0) == 11, 5000);
            Console.WriteLine($"Cache: after the refresh {cache.GetOrAdd("Price", () => 0)}");
            // Set and Remove use the keys price and PRICE, which differ from the read key Price
            // only in case.
            cache.Set("price", 12);
            Console.WriteLine($"Cache: after Set {cache.GetOrAdd("Price", () => 0)}");
            cache.Remove("PRICE");
            Console.WriteLine($"Cache: after Remove {cache.GetOrAdd("Price", () => 13)}");

            var bus = new InMemoryBus();
            // Both instances take the one bus as publisher and as subscriber and differ only in
            // InstanceIdentifier. Whatever either publishes therefore reaches any callback either
            // has subscribed on that channel.
            var first = new InMemoryRefreshCacheWithDistributedFlush(bus, bus, NullLogger<InMemoryRefreshCacheWithDistributedFlush>.Instance) { InstanceIdentifier = "ServerA" };
            var second = new InMemoryRefreshCacheWithDistributedFlush(bus, bus, NullLogger<InMemoryRefreshCacheWithDistributedFlush>.Instance) { InstanceIdentifier = "ServerB" };
            second.GetOrAdd("Rate", () => 1);
            first.Set("Rate", 2);
            Console.WriteLine($"Flush: ServerA keeps {first.GetOrAdd("Rate", () => 0)}, ServerB regenerates {second.GetOrAdd("Rate", () => 3)}");

            // The SMTP server takes a random loopback port and the mail settings reuse it, so no
            // fixed port is needed.
            using (var smtp = Configuration.Configure().WithAddress(IPAddress.Loopback).WithRandomPort().Build())
            {
                new EmailService().SendEmail(new MailMessage("noreply@example.com", "user@example.com", "Work order 7", "Done."),
                    new EmailSettings { Host = "127.0.0.1", Port = smtp.Configuration.Port });
                Console.WriteLine($"E-mail: server received {smtp.ReceivedEmailCount}, subject \"{smtp.ReceivedEmail[0].Subject}\"");
            }

            var utc = new DateTime(2024, 7, 1, 12, 0, 0, DateTimeKind.Utc);
            Console.WriteLine($"Dates: {DateTimeConverter.ConvertUtcTimeToISOLocalFormatValue(utc, "Europe/Berlin")}, SQL min {DateTimeConverter.ConvertFrameworkDateTimeToSqlDateTime(DateTime.MinValue):yyyy-MM-dd}");
            Console.WriteLine($"Types: {TypeConverter.ConvertFromString<UserType>("operator")}, {TypeConverter.ConvertFromString<bool>("yes")}, {TypeConverter.ConvertFromString<int?>(null) == null}");
        }

        /// <summary>
        /// Hands each published message to every subscriber of its channel at once.
        /// </summary>
        private class InMemoryBus : ISimplePublisherClient, ISimpleSubscriberClient
        {
            private readonly List<KeyValuePair<string, Action<string, string>>> _subscribers = new List<KeyValuePair<string, Action<string, string>>>();

            public void Publish(string channel, string message)
            {
                // FindAll copies the matching entries first, so a callback that subscribes during
                // Publish misses the message in progress. Channels match by exact, case-sensitive
                // equality.
                foreach (var subscriber in _subscribers.FindAll(s => s.Key == channel))
                {
                    subscriber.Value(channel, message);
                }
            }

            public void Subscribe(string channel, Action<string, string> callback)
            {
                // Duplicates are kept, so a callback subscribed twice runs twice per message.
                _subscribers.Add(new KeyValuePair<string, Action<string, string>>(channel, callback));
            }
        }
    }
}
