/*
 * Exercises AtTcpClient against a TcpListener on a loopback port that the OS picks. ServeOne
 * accepts one connection, collects bytes up to the end marker, and then either replies or stays
 * silent. Client builds the client from a generated config. The tests check framing with default
 * and configured markers, a timeout when no reply comes, and that construction fails without the
 * timeout setting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using ZendeBex.Configuration;
using ZendeBex.Exceptions;
using ZendeBex.Log;
using ZendeBex.NetUtilities;
using ZendeBex.NetUtilities.Tcp;
using ZendeBex.TDDUtilities;

namespace Octave.Tests.ZendeBex
{
    // AtTcpClient sends one framed message and reads one reply.
    public class TcpTests : IDisposable
    {
        /// <summary>
        /// Port 0 lets the OS choose a free port; Port reads it back after Start.
        /// </summary>
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);

        public TcpTests() => _listener.Start();

        private int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        private static ITcpClient Client(Dictionary<string, string> settings) => new NetUtilitiesFactory().CreateTcpClient(
            new TddUtilitiesFactory(), new AppConfigRepository(TestConfig.Write(settings), new LoggerFactory()), new LoggerFactory());

        /// <summary>Reads one frame up to the end byte and answers it when a reply is given.</summary>
        private async Task<byte[]> ServeOne(byte end, string reply)
        {
            using (var client = await _listener.AcceptTcpClientAsync())
            {
                var stream = client.GetStream();
                var frame = new MemoryStream();
                int b;
                // Reads one byte at a time until the end marker or until the connection closes.
                while ((b = stream.ReadByte()) >= 0)
                {
                    frame.WriteByte((byte)b);
                    // The length check keeps the first byte, the start marker, from ending the
                    // frame even when it equals the end byte.
                    if (frame.Length > 1 && b == end) break;
                }
                if (reply != null)
                    await stream.WriteAsync(Encoding.UTF8.GetBytes(reply), 0, Encoding.UTF8.GetByteCount(reply));
                else
                    await Task.Delay(2000);
                return frame.ToArray();
            }
        }

        /// <summary>
        /// With no settings, the markers are 0x02 and 0x03. The settings "17" and "4" are decimal
        /// values, giving 0x11 and 0x04.
        /// </summary>
        [Theory]
        [InlineData(null, null, 0x02, 0x03)]
        [InlineData("17", "4", 0x11, 0x04)]
        public async Task WriteAsync_SendsOneFramedMessage_AndReadsTheReply(string start, string end, byte startByte, byte endByte)
        {
            var settings = new Dictionary<string, string> { ["TcpTimeoutMilliseconds"] = "5000" };
            if (start != null)
            {
                settings[AtTcpClient.MESSAGE_START_KEY] = start;
                settings[AtTcpClient.MESSAGE_END_KEY] = end;
            }
            // The accept is started before the client connects and is awaited only after the write
            // finishes.
            var server = ServeOne(endByte, "ACK");

            // ä takes two UTF-8 bytes, which checks that the payload is encoded as UTF-8.
            await Client(settings).WriteAsync("127.0.0.1", Port, "Zähler 7", CancellationToken.None);

            var expected = new List<byte> { startByte };
            expected.AddRange(Encoding.UTF8.GetBytes("Zähler 7"));
            expected.Add(endByte);
            Assert.Equal(expected.ToArray(), await server);
        }

        [Fact]
        public async Task WriteAsync_TimesOutWhenNoReplyComes()
        {
            var server = ServeOne(0x03, null);

            await Assert.ThrowsAsync<CommunicationTimeoutException>(() =>
                Client(new Dictionary<string, string> { ["TcpTimeoutMilliseconds"] = "300" }).WriteAsync("127.0.0.1", Port, "ping", CancellationToken.None));
            // Waits for the silent server to finish so that the listener stops only after it is
            // done.
            await server;
        }

        [Fact]
        public void Client_RequiresTheTimeoutSetting()
        {
            // Without TcpTimeoutMilliseconds, building the client throws MissingFieldException.
            Assert.Throws<MissingFieldException>(() => Client(new Dictionary<string, string>()));
        }

        public void Dispose() => _listener.Stop();
    }
}
