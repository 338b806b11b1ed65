/*
 * Sends one text message over TCP and waits for a reply. The message is UTF-8 encoded and framed
 * between a start byte and an end byte, which are 0x02 and 0x03 unless configuration overrides
 * them. WriteAsync opens a fresh connection per call, writes the frame, then reads the response
 * from the same stream. Both the write and the read are raced against a delay of the configured
 * timeout. A lost race raises CommunicationTimeoutException, and cancellation raises
 * OperationCanceledException.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ZendeBex.CommonTools;
using ZendeBex.Configuration;
using ZendeBex.Exceptions;
using ZendeBex.ILog;
using ZendeBex.TDDUtilities.Interfaces;

namespace ZendeBex.NetUtilities.Tcp
{
    public class AtTcpClient : ITcpClient
    {
        public const string MESSAGE_START_KEY ="MessageStart";
        public const string MESSAGE_END_KEY = "MessageEnd";
        private const string TCP_TIMEOUT_KEY = "TcpTimeoutMilliseconds";
        private readonly byte _messageStart = 0x02;
        private readonly byte _messageEnd = 0x03;

        private readonly ILogger _logger;

        private readonly ITddUtilitiesFactory _tddUtilitiesFactory;
        private readonly int _tcpTimeoutMilliseconds;

        public AtTcpClient(ITddUtilitiesFactory tddUtilitiesFactory, IConfigRepository configRepository, ILoggerFactory loggerFactory)
        {
            ArgumentHelper.ThrowArgumentException(new Dictionary<string, object>
            {
                {nameof(configRepository),configRepository},
                {nameof(tddUtilitiesFactory),tddUtilitiesFactory},
                {nameof(loggerFactory),loggerFactory},
            });

            _logger = loggerFactory.GetLogger(nameof(AtTcpClient));
            _tddUtilitiesFactory = tddUtilitiesFactory;
            try
            {
                // The timeout is read without a fallback value, while the framing bytes pass the
                // field values as defaults; any failure is logged and rethrown, so no instance is
                // created.
                _tcpTimeoutMilliseconds = configRepository.ReadPrimitiveValue<int>(TCP_TIMEOUT_KEY);
                _messageStart = configRepository.ReadPrimitiveValue<byte>(MESSAGE_START_KEY, _logger, _messageStart).Item1;
                _messageEnd = configRepository.ReadPrimitiveValue<byte>(MESSAGE_END_KEY, _logger, _messageEnd).Item1;
            }
            catch (Exception ex)
            {
                _logger.Error($"Failed to read TcpTimeoutMilliseconds from configuration: {ex.Message}");
                throw;
            }
        }


        public async Task WriteAsync(string ip, int port, string message, CancellationToken cancellationToken)
        {
            
            int byteCount = 0;
            try
            {
                // An invalid address string makes Parse throw before any connection, and the catch
                // below then logs a byte count of 0.
                IPAddress ipAddress = IPAddress.Parse(ip);
                using (ITcpClientWrapper tcpClient = _tddUtilitiesFactory.CreateTcpClientWrapper())
                {
                    await tcpClient.ConnectAsync(ipAddress, port);
                    using (IStreamWrapper streamWrapper = tcpClient.GetStream())
                    {
                        byteCount = await SendUploadMessageAsync(port, message, streamWrapper, ipAddress, cancellationToken);
                        await GetResponseAsync(port, byteCount, streamWrapper, ipAddress, cancellationToken);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error($"Failed to notify server {ip}:{port} with message length {byteCount}: {ex}");
                throw;
            }
        }

        private async Task GetResponseAsync(int port, int byteCount, IStreamWrapper streamWrapper, IPAddress ipAddress, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // The buffer is the size of the sent frame, and a single ReadAsync fills at most that
            // many bytes, so a longer reply is only partly read.
            var buffer = new byte[byteCount];
            Task<int> readCount = streamWrapper.ReadAsync(buffer, 0, byteCount, cancellationToken);
            Task monitor = Task.Delay(_tcpTimeoutMilliseconds, cancellationToken);
            Task signal = await Task.WhenAny(readCount, monitor);
            // Checked before comparing, because a cancelled token also completes the delay task,
            // which would otherwise look like a timeout.
            cancellationToken.ThrowIfCancellationRequested();
            if (signal == monitor)
            {
                throw new CommunicationTimeoutException($"Response was not received from {ipAddress}:{port} within {_tcpTimeoutMilliseconds} milliseconds");
            }
            await readCount;

            if (_logger.DebugEnabled)
            {
                // Only the bytes actually read, readCount.Result, are decoded for the log.
                var value = new string(Encoding.UTF8.GetChars(buffer,0,readCount.Result));
                _logger.Debug("response" +
                              $" {value} was received" +
                              $" from {ipAddress}:{port}");
            }
        }

        private async Task<int> SendUploadMessageAsync(int port, string message, IStreamWrapper streamWrapper, IPAddress ipAddress, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            int byteCount = GetByteCount(message);

            byte[] buffer = ToBytes(message, byteCount);

            Task write = streamWrapper.WriteAsync(buffer, 0, byteCount, cancellationToken);
            Task monitor = Task.Delay(_tcpTimeoutMilliseconds, cancellationToken);
            Task success = await Task.WhenAny(write, monitor);
            cancellationToken.ThrowIfCancellationRequested();
            if (success == monitor)
            {
                throw new CommunicationTimeoutException($"Failed to send message {message} to {ipAddress}:{port} within {_tcpTimeoutMilliseconds} milliseconds");
            }
            await write;
            if (_logger.DebugEnabled)
            {
                // The logged text includes the start and end bytes, since the whole frame is
                // decoded.
                var content = new string(Encoding.UTF8.GetChars(buffer));
                _logger.Debug($"message {content} was sent to {ipAddress}:{port}" );
            }

            return byteCount;
        }

        private static int GetByteCount(string message)
        {
            // Two extra bytes hold the framing: "AB" encodes to 2 bytes, so the frame is 4, and
            // "é" also encodes to 2 bytes, giving 4.
            int result =  Encoding.UTF8.GetByteCount(message)+2;
            return result;
        }

        private byte[] ToBytes(string message, int byteCount)
        {
            byte[] result = new byte[byteCount];
            // Encoding starts at offset 1 so byte 0 stays free for the start marker; for "AB" the
            // result is start, 'A', 'B', end.
            Encoding.UTF8.GetBytes(message, 0, message.Length, result, 1);
            result[0] = _messageStart;
            result[byteCount - 1] = _messageEnd;
            return result;
        }
    }
}
