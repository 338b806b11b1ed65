/*
 * Writes each log string to its own new JSON file in the application's log folder. The constructor
 * creates the shared and log folders, so they exist before anything is written or listed. Write
 * builds a unique, time-ordered file name and then writes the text through RetryHelper with the
 * configured retry settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZendeBex.CommonTools;
using ZendeBex.ILog;

namespace ZendeBex.DataCollector
{
    public class TextFileWriter : ILogWriter
    {
        private readonly ILogger _logger;
		private readonly DataCollectorPaths _paths;
        private readonly TimeSpan _retryInterval;
        private readonly int _retryCount;
        private readonly double _retryfactor;
        /// <summary>
        /// Static, so the lock and the last-used ticks are shared by every writer in the process,
        /// keeping file names unique across instances.
        /// </summary>
        private static readonly object _fileNameLock = new object();
        private static long _lastFileTicks;

        public TextFileWriter(DataCollectorPaths paths, ILoggerFactory loggerFactory, TimeSpan retryInterval, int retryCount, double retryfactor)
        {
            _logger = loggerFactory?.GetLogger(nameof(TextFileWriter));
            ArgumentHelper.ThrowArgumentException(new Dictionary<string, object>
            {
                {nameof(paths), paths},
                {nameof(loggerFactory), loggerFactory},

            }, _logger);
            _paths = paths;
            _retryInterval = retryInterval;
            _retryCount = retryCount;
            _retryfactor = retryfactor;
            CreateDirectories();
        }

        private void CreateDirectories()
        {
            if (!Directory.Exists(_paths.CommonFolder))
            {
                Directory.CreateDirectory(_paths.CommonFolder);
            }

            if (!Directory.Exists(_paths.LogFolderPath))
            {
                Directory.CreateDirectory(_paths.LogFolderPath);
            }
        }

		/// <summary>
		/// Writes a log file deppending on the given log.
		/// Creates a file name from the current time stamp and its ticks.
		/// It creates a new file at the folder by the assembly name, and writes to it the given log.
		/// </summary>
		/// <param name="log">a string in a format to be written to the log file</param>
		public void Write(string log)
        {
			var file = GenerateFileName();
			WriteToFile(file, log);
        }

        private string GenerateFileName()
        {
            DateTime fileTimeStamp = DateTime.Now;
            lock (_fileNameLock)
            {
                // Keeps ticks strictly increasing. If the last name used ticks 1000 and the clock
                // now reads 1000 or earlier, this name uses 1001, so two writes in the same tick
                // never share a file.
                if (fileTimeStamp.Ticks <= _lastFileTicks)
                {
                    fileTimeStamp = new DateTime(_lastFileTicks + 1, fileTimeStamp.Kind);
                }
                _lastFileTicks = fileTimeStamp.Ticks;
            }
            // The name is DataCollectorLogFile_ followed by the local time to the second, an
            // underscore and the ticks, with a .json extension. The ticks make the name unique,
            // and the prefix is what the reader filters on.
            string fileName = $"{fileTimeStamp:yyyy-MM-dd-HH-mm-ss}_{fileTimeStamp.Ticks}";
            return Path.Combine(_paths.LogFolderPath, "DataCollectorLogFile_" + fileName + ".json");
        }

        
		private async void WriteToFile(string filePath, string log)
        {
            try
            {
                // Each attempt opens a new StreamWriter, which replaces any file already at the
                // path, and waits for the write to finish before the writer closes.
                RetryHelper.RetryAction((path) => { using (StreamWriter outputFile = new StreamWriter(path)) { outputFile.WriteAsync(log).Wait();} }, filePath, _retryInterval, _retryCount, _retryfactor);
            }
            catch (AggregateException e)
            {
                _logger.Error($"failed to create and write to file in path:{filePath}, error {e.Message}", nameof(WriteToFile));
            }
        }
    }
}
