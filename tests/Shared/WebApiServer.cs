/*
 * Runs the stub web API as a child dotnet process on a loopback port of its own for the life of
 * one test class. The constructor picks the port, starts the process with the assembly path
 * recorded in test metadata and blocks until the discovery document answers; GetToken then asks
 * that process for tokens, and Dispose kills it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Enterprise.Tests
{
    /// <summary>
    /// Starts the stubs/WebApi stand-in on a free loopback port for a test class and stops it afterwards.
    /// </summary>
    public sealed class WebApiServer : IDisposable
    {
        private readonly Process _process;

        public string Url { get; }

        public WebApiServer()
        {
            // Binding to port 0 lets the OS pick a free port, which is read and released for the
            // child to bind.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = "http://127.0.0.1:" + port;

            // The path of the built stand-in is written into the test assembly by Tests.csproj.
            var dll = typeof(WebApiServer).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
                .Single(attribute => attribute.Key == "WebApiPath").Value;
            var startInfo = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                WorkingDirectory = Path.GetDirectoryName(dll),
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            // ArgumentList passes each value as its own argument, so a path with spaces needs no
            // quoting.
            foreach (var argument in new[] { dll, "--urls", Url })
            {
                startInfo.ArgumentList.Add(argument);
            }
            _process = Process.Start(startInfo);
            // Empty handlers with asynchronous reads keep draining the redirected output, so the
            // child never blocks on a full pipe.
            _process.OutputDataReceived += (sender, e) => { };
            _process.ErrorDataReceived += (sender, e) => { };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();

            using var client = new HttpClient();
            // Retries every 200 ms up to 150 times, about 30 seconds; once the child exits or
            // attempts run out, the filter stops matching and the request error escapes the
            // constructor.
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    client.GetStringAsync(Url + "/.well-known/openid-configuration").GetAwaiter().GetResult();
                    return;
                }
                catch (HttpRequestException) when (attempt < 150 && !_process.HasExited)
                {
                    Thread.Sleep(200);
                }
            }
        }

        /// <summary>
        /// Asks the stand-in's sign-in route for a signed token; a negative lifetime gives an expired one.
        /// </summary>
        public string GetToken(string name, string role, string audience, int lifetime = 3600)
        {
            using var client = new HttpClient();
            var form = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["subject"] = name,
                ["name"] = name,
                ["role"] = role,
                ["audience"] = audience,
                ["lifetime"] = lifetime.ToString()
            });
            // A non-success status throws; the token comes from the access_token field of the JSON
            // reply.
            var response = client.PostAsync(Url + "/connect/token", form).GetAwaiter().GetResult();
            return (string)JObject.Parse(response.EnsureSuccessStatusCode().Content.ReadAsStringAsync().GetAwaiter().GetResult())["access_token"];
        }

        public void Dispose()
        {
            // Kill(true) ends the whole process tree, not only the dotnet host.
            _process.Kill(true);
            _process.WaitForExit();
            _process.Dispose();
        }
    }
}
