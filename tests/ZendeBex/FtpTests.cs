/*
 * Runs FtpClient uploads against a pyftpdlib server started as a child process, with a fresh
 * loopback port and temp root folder for each test instance. StartServer creates the root,
 * launches python3, drains its error output and blocks until a TCP connection to the port
 * succeeds. Client builds an FTP client from a generated config in which only the trial count
 * varies. One test uploads to a running server, one starts the upload before the server exists and
 * relies on retries, and one exhausts two trials with a wrong password. Dispose kills the server
 * when it is still running.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;
using ZendeBex.Configuration;
using ZendeBex.Log;
using ZendeBex.NetUtilities;
using ZendeBex.NetUtilities.Ftp;
using ZendeBex.TDDUtilities;

namespace Octave.Tests.ZendeBex
{
    // FtpClient.UploadAsync against a real FTP server (pyftpdlib) on loopback.
    public class FtpTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own port and its own
        /// root folder.
        /// </summary>
        private readonly int _port = TestConfig.FreePort();
        private readonly string _root = Path.Combine(Path.GetTempPath(), "octave-tests", "ftp-" + Guid.NewGuid().ToString("N"));
        private Process _server;

        private void StartServer()
        {
            Directory.CreateDirectory(_root);
            // pyftpdlib flags: -i and -p bind the loopback address and port, -w grants write
            // permission, -d serves _root, and -u / -P set the account the tests log in with.
            _server = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                $"-m pyftpdlib -i 127.0.0.1 -p {_port} -w -d {_root} -u octave -P secret")
            { UseShellExecute = false, RedirectStandardError = true });
            // Stderr is redirected, so it has to be read. The empty handler discards the lines,
            // and the redirected pipe cannot fill up and stall the server.
            _server.ErrorDataReceived += (s, e) => { };
            _server.BeginErrorReadLine();
            // Polls the port until a connection is accepted. If that does not happen within
            // WaitFor's default 15 seconds, the test fails.
            TestConfig.WaitFor(() =>
            {
                try { using (new TcpClient("127.0.0.1", _port)) return true; }
                catch (SocketException) { return false; }
            }, "the FTP server");
        }

        /// <summary>
        /// The retry delay values are fixed and short so retries stay quick. Only the trial count
        /// differs per test.
        /// </summary>
        private IFtpClient Client(int trials) => new NetUtilitiesFactory().CreateFtpClient(
            new AppConfigRepository(TestConfig.Write(new Dictionary<string, string>
            {
                [FtpClient.COMMAND_TRIALS_KEY] = trials.ToString(), [FtpClient.RETRY_DELAY_KEY] = "200",
                [FtpClient.RETRY_DELAY_FACTOR_KEY] = "1.5", [FtpClient.RETRY_DELAY_MAX_SECONDS_KEY] = "1"
            }), new LoggerFactory()),
            new TddUtilitiesFactory(), new LoggerFactory());

        [Fact]
        public async Task UploadAsync_StoresTheContentOnTheServer()
        {
            StartServer();

            // The content holds a non-ASCII character. ReadAllText reads it back as UTF-8, so the
            // comparison also checks that the bytes were stored unchanged.
            await Client(1).UploadAsync("octave", "secret", $"127.0.0.1:{_port}", "meter.json", "{\"flow\":\"1,5 m³\"}");

            Assert.Equal("{\"flow\":\"1,5 m³\"}", File.ReadAllText(Path.Combine(_root, "meter.json")));
        }

        [Fact]
        public async Task UploadAsync_RetriesUntilTheServerAnswers()
        {
            // Nothing listens on the port yet, so the first attempts fail. Forty trials leave room
            // for the server to start.
            var upload = Client(40).UploadAsync("octave", "secret", $"127.0.0.1:{_port}", "late.txt", "late");
            await Task.Delay(300);
            // After 300 ms the task must still be pending, which shows that a refused connection
            // leads to another trial rather than a failure.
            Assert.False(upload.IsCompleted);

            StartServer();
            // Completes once a later trial reaches the server started just above.
            await upload;

            Assert.Equal("late", File.ReadAllText(Path.Combine(_root, "late.txt")));
        }

        [Fact]
        public async Task UploadAsync_ThrowsAfterTheLastFailedTrial()
        {
            StartServer();

            // The wrong password fails both of the two configured trials.
            var error = await Assert.ThrowsAsync<InvalidOperationException>(() =>
                Client(2).UploadAsync("octave", "wrong", $"127.0.0.1:{_port}", "denied.txt", "x"));

            // The message begins with the number of trials that were used.
            Assert.StartsWith("Failed 2 attempts", error.Message);
            Assert.False(File.Exists(Path.Combine(_root, "denied.txt")));
        }

        public void Dispose()
        {
            // _server stays null until StartServer runs. HasExited guards against killing a
            // process that has already ended.
            if (_server != null && !_server.HasExited)
            {
                _server.Kill();
                _server.WaitForExit();
            }
        }
    }
}
