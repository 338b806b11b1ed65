/*
 * Keeps a sent log by moving it into an Archive subfolder next to it, creating that folder on
 * first use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZendeBex.CommonTools;
using ZendeBex.ILog;

namespace ZendeBex.DataCollector
{
    public class LocalLogArchiver:ILogArchiver
    {
        private readonly ILogger _logger;

        public LocalLogArchiver(ILoggerFactory loggerFactory)
        {
            _logger = loggerFactory?.GetLogger(nameof(LocalLogArchiver));
            ArgumentHelper.ThrowArgumentException(new Dictionary<string, object>
            {
                {nameof(loggerFactory), loggerFactory},
            }, _logger);
        }

        public void Archive(string log)
        {
            string logFileName = Path.GetFileName(log);
            string archiveFolder = Path.Combine(Path.GetDirectoryName(log), "Archive");
            if (!Directory.Exists(archiveFolder))
            {
                Directory.CreateDirectory(archiveFolder);
            }
            string archivePath = Path.Combine(archiveFolder, logFileName);
            try
            {
                // File.Move fails if a file of that name is already in the archive; the error is
                // logged and rethrown to the uploader. Archived files are not listed again,
                // because the reader lists only the top folder.
                File.Move(log, archivePath);
            }
            catch (Exception e)
            {
                _logger.Error($"Move file operation failed. error {e.Message}", nameof(Archive));
                throw;
            }
        }
    }
}
