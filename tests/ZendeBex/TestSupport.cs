/*
 * Shared fixtures for the ZendeBex tests. TestConfig writes a throwaway exe and .config pair so
 * AppConfigRepository can read appSettings, picks free loopback ports and polls for conditions.
 * LogCapture attaches one MemoryAppender per log4net repository on first use and returns the
 * events captured so far. LoopbackHttpServer serves requests one at a time on a pool thread,
 * recording each one and answering with a status, reason and body that tests may change while it
 * runs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using log4net.Appender;
using log4net.Core;
using Xunit;

namespace Octave.Tests.ZendeBex
{
    /// <summary>Writes an exe and its .config into a fresh temp folder and returns the exe path.</summary>
    internal static class TestConfig
    {
        /// <summary>
        /// The exe is an empty file that only gives the .config a path beside it. extraXml and
        /// configSections let callers add whole configuration sections.
        /// </summary>
        public static string Write(IDictionary<string, string> appSettings, string extraXml = "", string configSections = "")
        {
            var dir = Path.Combine(Path.GetTempPath(), "octave-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var exe = Path.Combine(dir, "App.exe");
            File.WriteAllBytes(exe, new byte[0]);
            var settings = string.Concat(appSettings.Select(kv =>
                $"<add key=\"{SecurityElement.Escape(kv.Key)}\" value=\"{SecurityElement.Escape(kv.Value)}\"/>"));
            File.WriteAllText(exe + ".config",
                $"<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><configSections>{configSections}</configSections>" +
                $"<appSettings>{settings}</appSettings>{extraXml}</configuration>");
            return exe;
        }

        public static int FreePort()
        {
            // Port 0 lets the OS assign a port. Stopping the listener releases it for the caller
            // to bind.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// A condition that already holds returns at once. Otherwise it is rechecked every 20 ms
        /// until the deadline, when the Assert fails the test.
        /// </summary>
        public static void WaitFor(Func<bool> condition, string what, int timeoutMs = 15000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < end, "Timed out waiting for " + what);
                Thread.Sleep(20);
            }
        }
    }

    /// <summary>Captures log4net events: one memory appender per repository, configured once.</summary>
    internal static class LogCapture
    {
        private static readonly ConcurrentDictionary<string, MemoryAppender> Appenders = new ConcurrentDictionary<string, MemoryAppender>();

        /// <summary>
        /// Keyed by repository name, with "" for the default. The appender is created and attached
        /// on the first call for a name, and later calls only read its events.
        /// </summary>
        public static LoggingEvent[] Events(string repository = null) =>
            Appenders.GetOrAdd(repository ?? "", name =>
            {
                var appender = new MemoryAppender();
                var repo = name == "" ? log4net.LogManager.GetRepository() : log4net.LogManager.CreateRepository(name);
                // BasicConfigurator attaches the memory appender to that repository's root, so it
                // captures every logger in it.
                log4net.Config.BasicConfigurator.Configure(repo, appender);
                return appender;
            }).GetEvents();
    }

    /// <summary>An HTTP listener on 127.0.0.1 that keeps every request it receives.</summary>
    internal sealed class LoopbackHttpServer : IDisposable
    {
        public sealed class Request
        {
            public string Method, Url, Body;
            public NameValueCollection Headers;
        }

        /// <summary>
        /// Mono's ServicePoint scheduler waits under its lock while a request is queued, so a burst of usage-record
        /// uploads holds every pool thread until Mono adds more (seconds); enough threads from the start avoid that.
        /// </summary>
        static LoopbackHttpServer() => ThreadPool.SetMinThreads(64, 64);

        private readonly HttpListener _listener = new HttpListener();
        public readonly ConcurrentQueue<Request> Requests = new ConcurrentQueue<Request>();
        /// <summary>
        /// Set from the test thread and read on the serving thread, hence volatile.
        /// </summary>
        public volatile int StatusCode = 200;
        public string Reply = "reply";
        public string Reason;
        public string Url { get; }

        public LoopbackHttpServer(string url = null)
        {
            // The default URL ends in '/' because HttpListener prefixes require it.
            Url = url ?? $"http://127.0.0.1:{TestConfig.FreePort()}/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            // Serving runs on a pool thread and handles one request at a time.
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await _listener.GetContextAsync(); }
                catch { return; }
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    Requests.Enqueue(new Request
                    {
                        Method = context.Request.HttpMethod, Url = context.Request.Url.PathAndQuery,
                        Headers = context.Request.Headers, Body = reader.ReadToEnd()
                    });
                }
                // Reply, StatusCode and Reason are read per request, so changes a test makes after
                // construction apply to later requests.
                var bytes = Encoding.UTF8.GetBytes(Reply);
                context.Response.StatusCode = StatusCode;
                // A null Reason leaves the listener's default status description.
                if (Reason != null) context.Response.StatusDescription = Reason;
                // The length is set before writing so the response is sent with a fixed size.
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose() => _listener.Close();
    }
}
