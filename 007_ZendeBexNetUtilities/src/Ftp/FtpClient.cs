using ZendeBex.TDDUtilities.Interfaces;

namespace ZendeBex.NetUtilities.Ftp
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Text;
    using System.Threading.Tasks;

    using ZendeBex.CommonTools;
    using ZendeBex.Configuration;
    using ZendeBex.ILog;

    /// <summary>
    /// Uploads content to an FTP server, retrying failed attempts.
    /// </summary>
    public class FtpClient : IFtpClient
    {
        #region Fields
        /// <summary>
        /// The amount of times to re-try completing an action before failing. Value read with key
        /// <see cref="COMMAND_TRIALS_KEY"/>
        /// </summary>
        public const string COMMAND_TRIALS_KEY = "FtpCommandTrials";

        /// <summary>
        /// Value read with key <see cref="RETRY_DELAY_KEY"/>
        /// </summary>
        public const string RETRY_DELAY_KEY = "FtpRetryDelayMilliseconds";

        /// <summary>
        /// The factor to multiply the retry delay by for each iteration. Value read with key <see cref="RETRY_DELAY_FACTOR_KEY"/>
        /// </summary>
        public const string RETRY_DELAY_FACTOR_KEY = "FtpRetryDelayFactor";

        /// <summary>
        /// Upper limit on the growing retry delay, in seconds; the constructor turns it into
        /// milliseconds.
        /// </summary>
        public const string RETRY_DELAY_MAX_SECONDS_KEY = "FtpRetryDelayMaxSeconds";

        /// <summary>
        /// The default delay in milliseconds to wait between FTP command attempts.
        /// </summary>
        public const int DEFAULT_RETRY_DELAY = 5000;

        /// <summary>
        /// The default factor to multiply the retry delay by for each iteration.
        /// </summary>
        public const double DEFAULT_DELAY_FACTOR = 2;

        /// <summary>
        /// The default amount of times to re-try completing an action before failing.
        /// </summary>
        public const int DEFAULT_COMMAND_TRIALS = 10;

        /// <summary>
        /// The maximum delay: 5 minutes
        /// </summary>
        public const double DEFAULT_RETRY_DELAY_MAX_SECONDS = 300;

        /// <summary>
        /// The logger of <see cref="FtpClient"/>.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// The amount of times to re-try completing an action before failing.
        /// </summary>
        private readonly int _commandTrials;

        /// <summary>
        /// Kept in milliseconds after construction, so it can be compared directly with the retry
        /// delay.
        /// </summary>
        private readonly double _maxDelay;

        /// <summary>
        /// The factor to multiply the retry delay by for each iteration.
        /// </summary>
        private readonly double _delayFactor;

        /// <summary>
        /// The delay to wait between each attempt of FTP commands.
        /// </summary>
        private readonly int _retryDelay;

        /// <summary>
        /// Instance of <see cref="ITddUtilitiesFactory"/> used internally.
        /// </summary>
        private readonly ITddUtilitiesFactory _tddUtilitiesFactory;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes an instance of FtpClient.
        /// </summary>
        /// <param name="configRepository">
        /// The configuration repository.
        /// </param>
        /// <param name="tddUtilitiesFactory">
        /// An instance of <see cref="ITddUtilitiesFactory"/> to be used internally.
        /// </param>
        public FtpClient(IConfigRepository configRepository, ITddUtilitiesFactory tddUtilitiesFactory, ILoggerFactory loggerFactory)
        {
            // Fails construction when any of the three dependencies is null.
            ArgumentHelper.ThrowArgumentException(new Dictionary<string, object>
                                                  {
                                                      { nameof(configRepository), configRepository },
                                                      { nameof(tddUtilitiesFactory), tddUtilitiesFactory },
                                                      { nameof(loggerFactory), loggerFactory }
                                                  },
                                                  null,
                                                  ".ctor");

            _tddUtilitiesFactory = tddUtilitiesFactory;
            _logger = loggerFactory.GetLogger(nameof(FtpClient));
            _commandTrials = configRepository.ReadPrimitiveValue<int>(COMMAND_TRIALS_KEY, _logger, DEFAULT_COMMAND_TRIALS).Item1;
            _retryDelay = configRepository.ReadPrimitiveValue<int>(RETRY_DELAY_KEY, _logger, DEFAULT_RETRY_DELAY).Item1;
            _delayFactor = configRepository.ReadPrimitiveValue<double>(RETRY_DELAY_FACTOR_KEY, _logger, DEFAULT_DELAY_FACTOR).Item1;
            _maxDelay = configRepository.ReadPrimitiveValue<double>(RETRY_DELAY_MAX_SECONDS_KEY, _logger, DEFAULT_RETRY_DELAY_MAX_SECONDS).Item1;
            // Turns seconds into milliseconds: the default 300 s becomes 300000 ms, the unit
            // NextDelay works in.
            _maxDelay = TimeSpan.FromSeconds(_maxDelay).TotalMilliseconds;
        }
        #endregion
        /// <summary>
        /// Tries the upload up to _commandTrials times, waiting longer between tries, and throws
        /// InvalidOperationException once every try has failed. When _commandTrials is 0 or less,
        /// nothing is sent and nothing is thrown.
        /// </summary>
        public async Task UploadAsync(string username, string password, string ip, string filePath, string content)
        {
            // ip and filePath are joined as they stand, without escaping; a filePath with a
            // leading "/" gives a double slash.
            string uri = "ftp://" + ip + "/" + filePath;

            int retryDelay = _retryDelay;

            // Payload
            byte[] bytes = Encoding.UTF8.GetBytes(content);
            int bytesLength = bytes.Length;

            string error = string.Empty;
            int retry = 0;
            while (retry < _commandTrials)
            {
                try
                {
                    await DoAnUploadAsync(username, password, uri, bytesLength, bytes);
                    // Leaves the loop on the first success.
                    break;
                }
                catch (Exception e)
                {
                    // On the last try the exception text is not kept; the final error message
                    // below has only the try count.
                    if (retry < _commandTrials - 1)
                    {
                        error = e.ToString();
                    }
                }

                retry += 1;
                if (retry < _commandTrials)
                {
                    // The password is masked in the log; the user name is logged.
                    _logger.Warn($"Failed {retry} attempts to upload {bytesLength} bytes to {uri} with credentials ({username}, ***), next attempt in {retryDelay} milliseconds: {error}");

                    await Task.Delay(retryDelay);
                    // With the defaults (5000 ms, factor 2, limit 300000 ms) the waits are 5000,
                    // 10000, 20000 ... 160000, then 300000 ms from then on.
                    retryDelay = NextDelay(retryDelay);
                }
                else
                {
                    // The cause of the last failure is not part of this message or of the thrown
                    // exception.
                    error = $"Failed {retry} attempts to send FTP request to URI {uri}";
                    _logger.Error(error);
                    throw new InvalidOperationException(error);
                }
            }
        }

        private async Task DoAnUploadAsync(string username, string password, string uri, int bytesLength, byte[] bytes)
        {
            // A new request is built on every try, since a request whose stream was written cannot
            // be sent again.
            IFtpWebRequestWrapper request = _tddUtilitiesFactory.CreateFtpWebRequestWrapper(username, password, uri);
            // ContentLength is set before the request stream is opened, as FTP uploads require.
            request.ContentLength = bytesLength;

            using (IStreamWrapper stream = await request.GetRequestStreamAsync())
            {
                await stream.WriteAsync(bytes, 0, bytesLength, System.Threading.CancellationToken.None);
            }

            FtpStatusCode statusCode;
            string statusDescription;
            // The upload is complete only once the server's reply is read; failures there throw
            // and trigger a retry.
            using (IFtpWebResponseWrapper response = await request.GetResponseAsync())
            {
                statusCode = response.StatusCode;
                statusDescription = response.StatusDescription;
            }

            _logger.Debug($"Sent {bytesLength} bytes to {uri}. Response ({statusCode}): {statusDescription?.TrimEnd()}");
        }

        private int NextDelay(int retryDelay)
        {
            // Limited by _maxDelay. A factor below 1 makes the waits shrink instead of grow, and
            // Math.Round keeps whole milliseconds.
            return (int) Math.Round(Math.Min(retryDelay * _delayFactor, _maxDelay));
        }
    }
}
