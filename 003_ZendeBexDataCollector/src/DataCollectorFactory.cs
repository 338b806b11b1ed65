/*
 * Reads data collector settings once from configuration and builds a fully wired DataCollector on
 * each CreateDataCollector call. Each optional setting falls back to a default when reading it
 * throws: test mode false, retry interval one second, retry count 1, retry factor 1, and dispose
 * timeout 5000 ms. The same retry settings are passed to the writer, the reader and the deleter. A
 * single DataCollectorPaths instance is shared by the writer and the reader, so both use the same
 * log folder.
 */
using System;
using System.Collections.Generic;
using ZendeBex.CommonTools;
using ZendeBex.Configuration;
using ZendeBex.DataCollector.Enums;
using ZendeBex.ILog;

namespace ZendeBex.DataCollector
{
    public class DataCollectorFactory : IDataCollectorFactory
    {
        
        private readonly LogArchiverMode _logArchiverMode;
        private readonly ILoggerFactory _loggerFactory;
        private readonly string _dataCollectorEndPoint;
        private readonly TimeSpan _retryInterval;
        private readonly int _retryCount;
        private readonly double _retryFactor;
        private readonly int _disposeTimeutInMilli;

        public DataCollectorFactory(IConfigRepository configRepository, ILoggerFactory loggerFactory)
        {
            ILogger logger = loggerFactory?.GetLogger(nameof(DataCollectorFactory));
            ArgumentHelper.ThrowArgumentException(new Dictionary<string, object>
            {
                {nameof(configRepository), configRepository},
                {nameof(loggerFactory), loggerFactory}

            }, logger);

            _loggerFactory = loggerFactory;

            // The endpoint is read without a fallback, unlike the settings below.
            _dataCollectorEndPoint = configRepository.ReadString("DataCollectorEndPoint");

            bool dataCollectorTestMode;
            try
            {
                dataCollectorTestMode = configRepository.ReadPrimitiveValue<bool>("DataCollectorTestMode");
            }
            catch
            {
                dataCollectorTestMode = false;
            }

            try
            {
                // The setting is an integer number of milliseconds; for example, 250 becomes a 250
                // ms interval.
                _retryInterval = TimeSpan.FromMilliseconds((double)configRepository.ReadPrimitiveValue<int>("DataCollectorRetryInterval"));
            }
            catch (Exception ex)
            {
                _retryInterval = TimeSpan.FromSeconds(1);
            }

            try
            {
                _retryCount = configRepository.ReadPrimitiveValue<int>("DataCollectorRetryCount");
            }
            catch (Exception ex)
            {
                _retryCount = 1;
            }

            try
            {
                _retryFactor = configRepository.ReadPrimitiveValue<double>("DataCollectorRetryFactor");
            }
            catch (Exception ex)
            {
                _retryFactor = 1;
            }

            try
            {
                _disposeTimeutInMilli = configRepository.ReadPrimitiveValue<int>("DataCollectorDisposeTimeoutInMilli");
            }
            catch (Exception ex)
            {
                _disposeTimeutInMilli = 5000;
            }

            // Test mode keeps uploaded log files by moving them to an archive folder; otherwise
            // they are deleted after sending.
            _logArchiverMode = dataCollectorTestMode ? LogArchiverMode.SaveLocally : LogArchiverMode.Delete;
        }

        public IDataCollector CreateDataCollector()
        {
            DataCollectorPaths paths = new DataCollectorPaths();
            // The writer is built before the reader because the writer's constructor creates the
            // log folder that the reader later lists.
            ILogWriter logWriter = CreateLogWriter(paths);
            IFormatter formatter = CreateFormatter();
            ILogReader logReader = CreateLogReader(paths);
            IHttpLogSender httpLogSender = CreateHttpSender();
            ILogArchiver logArchiver = CreateLogArchiver();
            // The uploader combines reader, sender and archiver: for each file it reads the text,
            // posts it, and then archives or deletes the file.
            ILogUploader logUploader = CreateLogUploader(logReader, httpLogSender, logArchiver);
            UserRegistrar userRegistrar = new UserRegistrar();
            DeviceRegistrar deviceRegistrar = new DeviceRegistrar(_loggerFactory);
            // The application registrar shares the formatter and writer with the collector, so its
            // registration record lands in the same log folder as every other record.
            ApplicationRegistrar applicationRegistrar = new ApplicationRegistrar(formatter, logWriter, _loggerFactory);
            return new DataCollector(applicationRegistrar, deviceRegistrar, userRegistrar, logWriter, formatter, logUploader, _loggerFactory);
        }




       



        private IFormatter CreateFormatter()
        {
            return new JsonFormatter(_loggerFactory);
        }




       

        private ILogWriter CreateLogWriter(DataCollectorPaths paths)
        {
            return new TextFileWriter(paths, _loggerFactory,_retryInterval, _retryCount, _retryFactor);
        }

        private ILogReader CreateLogReader(DataCollectorPaths paths)
        {
            return new TextFileLogReader(paths, _loggerFactory, _retryInterval, _retryCount, _retryFactor);
        }

        private IHttpLogSender CreateHttpSender()
        {
            return new HttpLogSender(_loggerFactory, _dataCollectorEndPoint);
        }


        private ILogArchiver CreateLogArchiver()
        {
            switch (_logArchiverMode)
            {
                case LogArchiverMode.SaveLocally:
                    return new LocalLogArchiver(_loggerFactory);
                case LogArchiverMode.Delete:
                    return new LogDeleter(_loggerFactory, _retryInterval, _retryCount, _retryFactor);
                // Any other mode value also gets a deleter.
                default:
                    return new LogDeleter(_loggerFactory, _retryInterval, _retryCount, _retryFactor);
            }
        }





       

        private ILogUploader CreateLogUploader(ILogReader logReader, IHttpLogSender httpLogSender, ILogArchiver logArchiver)
        {
            return new LogUploader(logReader, httpLogSender, logArchiver, _loggerFactory, _disposeTimeutInMilli);
        }
    }
}
