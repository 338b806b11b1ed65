/*
 * Removes a sent log file from disk; this is the archiving strategy used outside test mode. The
 * delete is retried with the configured interval, count and factor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZendeBex.CommonTools;
using ZendeBex.ILog;

namespace ZendeBex.DataCollector
{
    public class LogDeleter:ILogArchiver
    {
        private readonly ILogger _logger;
        private readonly TimeSpan _retryInterval;
        private readonly int _retryCount;
        private readonly double _retryFactor;

        public LogDeleter(ILoggerFactory loggerFactory, TimeSpan retryInterval, int retryCount, double retryFactor)
        {
            _logger = loggerFactory?.GetLogger(nameof(LogDeleter));
            _retryInterval = retryInterval;
            _retryCount = retryCount;
            _retryFactor = retryFactor;
            ArgumentHelper.ThrowArgumentException(new Dictionary<string, object>
            {
                {nameof(loggerFactory), loggerFactory},
            }, _logger);
        }

        public void Archive(string logPath)
        {
            try
            {
                // A missing file is not an error; the method returns without logging anything.
                if (!File.Exists(logPath))
                {
                    return;
                }

                // Maybe some application that uses this logger has locked the file, so we need to try again a few times.
                RetryHelper.RetryAction(File.Delete, logPath, _retryInterval, _retryCount, _retryFactor).Wait();
            }
            catch (Exception e)
            {
                // Wait wraps a failure of the retried delete in AggregateException, which is
                // logged here and rethrown to the uploader.
                _logger.Error($"Failed to delete {logPath}. error:{e.Message}", nameof(Archive));
                throw;
            }

            // Reached only when the delete did not throw.
            _logger.Info($"Log file was deleted. file: {logPath}", nameof(Archive));
        }
    }
}
