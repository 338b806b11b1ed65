/*
 * Sends every pending log file and then archives or deletes it. UploadLogs asks the reader for the
 * file paths and starts one task per file. Running tasks are tracked in a locked list, and each
 * task's continuation removes it from that list; Dispose waits on the list up to a timeout. Each
 * task reads its file, posts it with the token and hands it to the archiver. A static dictionary
 * of paths in progress stops two tasks from handling the same file at once.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using ZendeBex.CommonTools;
using ZendeBex.ILog;

namespace ZendeBex.DataCollector
{
    public class LogUploader : ILogUploader
    {
        private readonly ILogReader _logReader;
        private readonly IHttpLogSender _httpSender;
        private readonly ILogArchiver _logArchiver;
        private readonly ILogger _logger;
		private readonly int _disposeTimeoutInMilliseconds;
		private readonly List<Task> _uploadLogsTasks = new List<Task>();
        private readonly object _uploadLogsTasksLock = new object();
        /// <summary>
        /// Static, so every instance in the process shares it. Keys are the full paths; the stored
        /// value is unused.
        /// </summary>
        private static ConcurrentDictionary<string, string> _currentlyHandledLogs;

        public LogUploader( ILogReader logReader, IHttpLogSender httpSender, ILogArchiver logArchiver, ILoggerFactory loggerFactory, int disposeTimeoutInMilliseconds)
        {
	        _logger = loggerFactory?.GetLogger(nameof(LogUploader));
            ArgumentHelper.ThrowArgumentException(new Dictionary<string, object>
            {
                {nameof(logReader), logReader},
                {nameof(httpSender), httpSender},
                {nameof(logArchiver), logArchiver},
                {nameof(loggerFactory), loggerFactory},

            }, _logger);
			_logReader = logReader;
            _httpSender = httpSender;
            _logArchiver = logArchiver;
            _disposeTimeoutInMilliseconds = disposeTimeoutInMilliseconds;
            _currentlyHandledLogs = new ConcurrentDictionary<string, string>();
        }

        public void UploadLogs(string token)
        {
	        // Select is lazy, so the loop creates the tasks one at a time as it enumerates. A
	        // failure listing the folder is thrown by the reader on this line and passes to the
	        // caller.
	        var uploadLogsTasks  = _logReader.GetLogsPaths().Select(logPath => new Task(() => UploadLog(logPath, token)));
	        foreach (var uploadLogsTask in uploadLogsTasks)
	        {
		        uploadLogsTask.Start();
		        lock (_uploadLogsTasksLock)
		        {
			        _uploadLogsTasks.Add(uploadLogsTask);
		        }

		        // The continuation drops the finished task from the list, so the list holds only
		        // tasks that have not yet completed.
		        uploadLogsTask.ContinueWith(task =>
		        {
			        lock (_uploadLogsTasksLock)
			        {
				        _uploadLogsTasks.Remove(uploadLogsTask);
			        }
		        });
	        }

			_logger.Info("Logs were uploaded successfully", nameof(UploadLogs));
        }

        private async void UploadLog(string logPath, string token)
        {
            // Skips a file that another call is sending or has already sent, so overlapping
            // uploads do not post it twice.
            if (!_currentlyHandledLogs.TryAdd(logPath, ""))
            {
                return;
            }

            try
            {
                // Another call may already have archived or deleted the file after it was listed.
                if (!File.Exists(logPath))
                {
                    return;
                }

                string log = _logReader.ReadLog(logPath);
                // The file is archived only after the send returns, so any earlier failure leaves
                // it in place for a later attempt.
                await _httpSender.AsyncSendLog(log, token).ConfigureAwait(false);
                _logArchiver.Archive(logPath);
            }
            catch (WebException e)
            {
                _logger.Error($"There was a problem with the connection. error: {e.Message}", nameof(UploadLog));
            }
            catch (Exception e)
            {
                // An exception leaving this async void method would end the process; the file
                // stays on disk and is retried on the next UploadLogs call.
                _logger.Error($"Failed to upload the log {logPath}. error: {e.Message}", nameof(UploadLog));
            }
            finally
            {
                _currentlyHandledLogs.TryRemove(logPath, out string _);
            }
        }

		public void Dispose()
		{
			lock (_uploadLogsTasksLock)
			{
				// The timeout applies once to the whole set, not to each task; with the factory
				// default that is 5000 ms in total.
				Task.WaitAll(_uploadLogsTasks.ToArray(), TimeSpan.FromMilliseconds(_disposeTimeoutInMilliseconds));
			}
		}


    }

}
