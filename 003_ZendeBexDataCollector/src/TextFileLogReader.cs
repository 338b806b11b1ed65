/*
 * Lists the pending log files in the application's log folder and reads their text, retrying reads
 * with the configured settings. Only file names containing DataCollectorLogFile are returned,
 * which matches the names TextFileWriter creates. Subfolders such as Archive are not searched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZendeBex.CommonTools;
using ZendeBex.ILog;

namespace ZendeBex.DataCollector
{
    public class TextFileLogReader : ILogReader
    {
		private readonly DataCollectorPaths _paths;
		private readonly ILogger _logger;
        private readonly TimeSpan _retryInterval;
        private readonly int _retryCount;
        private readonly double _retryFactor;

        public TextFileLogReader( DataCollectorPaths paths, ILoggerFactory loggerFactory, TimeSpan retryInterval, int retryCount, double retryFactor)
        {
            _logger = loggerFactory?.GetLogger(nameof(TextFileLogReader));
            ArgumentHelper.ThrowArgumentException(new Dictionary<string, object>
            {
                {nameof(paths), paths},
                {nameof(loggerFactory), loggerFactory},

            }, _logger);
			_paths = paths;
            _retryInterval = retryInterval;
            _retryCount = retryCount;
            _retryFactor = retryFactor;
        }

        public IEnumerable<string> GetLogsPaths()
        {
	        string[] files;
	        try
	        {
		        // A missing folder or an access error is logged with the full exception and
		        // rethrown.
		        files = Directory.GetFiles(_paths.LogFolderPath);
	        }
	        catch (Exception e)
	        {
		        _logger.Error($"failed to get files from directory {e}", nameof(GetLogsPaths));
		        throw;
	        }
	        return files.Where(file => file.Contains("DataCollectorLogFile"));
        }

        public string ReadLog(string path)
        {
            try
            {
                // Result blocks until the retries finish and wraps a final failure in
                // AggregateException, which is logged and rethrown.
                return RetryHelper.RetryAction(File.ReadAllText, path, _retryInterval, _retryCount, _retryFactor).Result;
            }
            catch (Exception e)
            {
                _logger.Error($"reading file {path} failed. error: {e.Message}", nameof(ReadLog));
                throw;
            }
        }
    }
}
