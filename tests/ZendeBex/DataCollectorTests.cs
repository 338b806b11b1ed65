/*
 * Tests the data collector against a loopback HTTP server. Create clears leftover record files and
 * the archive, writes a configuration that points the endpoint at the server, and builds a
 * collector through DataCollectorFactory. The tests then call the logging methods and poll Pending
 * and the server's requests until the uploads settle. They cover a first registration, overlapping
 * uploads, rejected posts that are retried on the next call, and null arguments. Dispose releases
 * the last collector created and then the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Xunit;
using ZendeBex.Configuration;
using ZendeBex.DataCollector;
using ZendeBex.DataCollector.Models;
using ZendeBex.Log;

namespace Octave.Tests.ZendeBex
{
    // Usage data collection, posting record files to the DataCollectorEndPoint.
    public class DataCollectorTests : IDisposable
    {
        /// <summary>
        /// Supplies the log folder where record files wait and the common folder that holds
        /// registration markers.
        /// </summary>
        private readonly DataCollectorPaths _paths = new DataCollectorPaths();
        private readonly LoopbackHttpServer _server = new LoopbackHttpServer();
        private IDataCollector _collector;

        private string ArchiveFolder => Path.Combine(_paths.LogFolderPath, "Archive");

        /// <summary>
        /// Record files waiting to be posted. The check returns an empty array when the log folder
        /// does not exist yet.
        /// </summary>
        private string[] Pending() => Directory.Exists(_paths.LogFolderPath)
            ? Directory.GetFiles(_paths.LogFolderPath, "DataCollectorLogFile*") : new string[0];

        /// <summary>
        /// Each request body is parsed as one JSON record.
        /// </summary>
        private JObject[] Received() => _server.Requests.Select(r => JObject.Parse(r.Body)).ToArray();

        private IDataCollector Create(bool testMode, bool fresh = false)
        {
            Directory.CreateDirectory(_paths.LogFolderPath);
            // Leftover record files and archives from earlier tests are removed so counts start at
            // zero.
            foreach (var file in Pending()) File.Delete(file);
            if (Directory.Exists(ArchiveFolder)) Directory.Delete(ArchiveFolder, true);
            if (fresh)
            {
                // Removing the registration markers makes the next RegisterUser act as a first
                // registration, which also posts an application registration.
                foreach (var marker in Directory.GetFiles(_paths.CommonFolder, "UserRegistrationDataSampleTester*")) File.Delete(marker);
                // If GetEntryAssembly returns null, ?. yields null and the concatenation gives
                // just "Registration.json".
                File.Delete(Path.Combine(_paths.CommonFolder, Assembly.GetEntryAssembly()?.GetName().Name + "Registration.json"));
            }

            // Retry interval 10, three retries and a 2000 ms dispose timeout are written into the
            // config file that AppConfigRepository reads.
            var exe = TestConfig.Write(new Dictionary<string, string>
            {
                ["DataCollectorEndPoint"] = _server.Url + "collect", ["DataCollectorTestMode"] = testMode.ToString(),
                ["DataCollectorRetryInterval"] = "10", ["DataCollectorRetryCount"] = "3", ["DataCollectorDisposeTimeoutInMilli"] = "2000"
            });
            var loggerFactory = new LoggerFactory();
            return _collector = new DataCollectorFactory(new AppConfigRepository(exe, loggerFactory), loggerFactory).CreateDataCollector();
        }

        private static UserRegistration User() =>
            new UserRegistration(7, "Sample", "Tester", "Garvetra", "t@example.com", "1", "2", DateTime.UtcNow);

        /// <summary>
        /// One unit execution with input "in" = "1", which is read back through UnitResults below.
        /// </summary>
        private static CommandExecution Command(string id) => new CommandExecution("tester", id, DateTime.UtcNow, "C1", "Read", "Serial", "OK",
            new List<UnitExecution> { new UnitExecution(5, new Dictionary<string, string> { ["in"] = "1" }, null, "OK") });

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void EachCall_WritesOneRecord_AndPostsIt_ThenDeletesOrArchivesIt(bool testMode)
        {
            var collector = Create(testMode, fresh: true);
            // A send counts as done only when the server has the total count and no record file is
            // left pending.
            Action<int> sent = count => TestConfig.WaitFor(() => Received().Length == count && Pending().Length == 0, count + " records sent");

            collector.RegisterUser(User(), "tok");
            // A first registration posts two records, the application registration and the user
            // registration.
            sent(2);
            collector.LogCommandExecution(Command("c-1"), "tok");
            sent(3);
            collector.LogLoginAttempt(new LoginAttempt(DateTime.UtcNow, "tester", "Success", "l-1"), "tok");
            sent(4);
            // An already registered user writes and posts nothing.
            collector.RegisterUser(User(), "tok");
            Assert.Empty(Pending());

            // ToDictionary throws on a repeated MessageType, so this also checks that each record
            // type was posted once.
            var records = Received().ToDictionary(r => (string)r["MessageType"]);
            Assert.All(_server.Requests, r => Assert.Equal("POST /collect Bearer tok application/json",
                $"{r.Method} {r.Url} {r.Headers["Authorization"]} {r.Headers["Content-Type"]}"));
            Assert.Equal("Sample", (string)records["UserRegistration"]["FirstName"]);
            Assert.Equal("c-1", (string)records["CommandExecution"]["Id"]);
            Assert.Equal("1", (string)records["CommandExecution"]["UnitResults"][0]["InputParameters"]["in"]);
            Assert.Equal("Success", (string)records["LoginAttempt"]["LoginAttemptResult"]);
            var application = records["ApplicationRegistration"];
            var deviceId = (Guid)application["DeviceId"];
            Assert.NotEqual(Guid.Empty, deviceId);
            Assert.Equal(deviceId, (Guid)records["LoginAttempt"]["DeviceId"]);
            Assert.True(Guid.TryParse((string)application["Id"], out _), "Id: " + application["Id"]);
            Assert.Equal(Environment.MachineName, (string)application["DeviceName"]);
            Assert.Equal(Environment.ProcessorCount.ToString(), (string)application["Processor"]);
            Assert.Null((string)application["SoftwareVersion"]);
            Assert.Null((string)application["PhysicalMemory"]);
            // In test mode each of the four sent files is moved to Archive; otherwise they are
            // deleted.
            Assert.Equal(testMode ? 4 : 0, Directory.Exists(ArchiveFolder) ? Directory.GetFiles(ArchiveFolder).Length : 0);
        }

        /// <summary>Each call uploads every pending file: a file that an earlier call has sent is skipped, not read again.</summary>
        [Fact]
        public void OverlappingUploads_PostEachRecordOnce()
        {
            var collector = Create(testMode: false);
            var errors = LogCapture.Events().Length;
            var before = _server.Requests.Count;

            for (var i = 0; i < 100; i++)
            {
                collector.LogCommandExecution(Command("o-" + i), "tok");
                // Sleeps of 0 to 6 ms vary the spacing so that uploads started by different calls
                // overlap.
                System.Threading.Thread.Sleep(i % 7);
            }

            TestConfig.WaitFor(() => Pending().Length == 0 && _server.Requests.Count - before == 100, "100 records sent");
            // The extra wait gives any duplicate post time to arrive before the count is checked.
            System.Threading.Thread.Sleep(300);
            Assert.Equal(Enumerable.Range(0, 100).Select(i => "o-" + i).OrderBy(id => id), Received().Skip(before).Select(r => (string)r["Id"]).OrderBy(id => id));
            // No error-level log entry may appear from these calls; earlier entries are skipped by
            // count.
            Assert.DoesNotContain(LogCapture.Events().Skip(errors), e => e.Level >= log4net.Core.Level.Error);
        }

        /// <summary>A 4xx reply comes back as a WebException, a 5xx one as a plain exception; either way the file stays.</summary>
        [Theory]
        [InlineData(400, "problem with the connection")]
        [InlineData(500, "Failed to upload the log")]
        public void RejectedRecord_IsKept_AndPostedAgainOnTheNextCall(int status, string logged)
        {
            var collector = Create(testMode: false);
            // Every following request is answered with this status until it is reset to 200.
            _server.StatusCode = status;
            var errors = LogCapture.Events().Length;

            collector.LogLoginAttempt(new LoginAttempt(DateTime.UtcNow, "tester", "Failed", "l-2"), "tok");
            TestConfig.WaitFor(() => LogCapture.Events().Skip(errors).Any(e => e.RenderedMessage.Contains(logged)), "the rejection");
            System.Threading.Thread.Sleep(200);
            // The rejected record stays pending, identified by its "l-2" id in the file text.
            Assert.Single(Pending(), f => File.ReadAllText(f).Contains("\"l-2\""));

            _server.StatusCode = 200;
            var before = _server.Requests.Count;
            // With the server accepting again, this call uploads the kept record along with its
            // own.
            collector.LogCommandExecution(Command("c-2"), "tok");

            TestConfig.WaitFor(() => Pending().Length == 0, "pending records sent");
            var ids = Received().Skip(before).Select(r => (string)r["Id"]).ToArray();
            Assert.Contains("l-2", ids);
            Assert.Contains("c-2", ids);
        }

        [Fact]
        public void NullArgument_IsRejectedBeforeAnyRecordIsWritten()
        {
            var collector = Create(testMode: false);
            var before = Pending();

            Assert.Equal("token", Assert.Throws<ArgumentNullException>(() => collector.LogCommandExecution(Command("c-3"), null)).ParamName);
            Assert.Equal("loginAttempt", Assert.Throws<ArgumentNullException>(() => collector.LogLoginAttempt(null, "tok")).ParamName);
            // Nothing may be written for a rejected call: the pending files match the earlier
            // snapshot.
            Assert.Equal(before, Pending());
        }

        public void Dispose()
        {
            // _collector is null if the test never called Create.
            _collector?.Dispose();
            _server.Dispose();
        }
    }
}
