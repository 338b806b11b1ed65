/*
 * Downloads the selected meter logs through the communication service, turning each progress
 * callback into a text line and writing a log to file when its last callback arrives. It can also
 * ask the meter to clear its logs. LogTime, LogFormat and LogPrecision are read when DownloadLogs
 * builds the operation, so set them before calling it.
 */
using System;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.Service;
using Octave.Communication.Service.Operations.Delegates;
using Octave.Communication.Service.Operations.MeterLogs;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.MeterLogs.Deledgates;

namespace Octave.WaterMeter.MeterLogs
{
    public partial class LogsDownloadManager
    {
        private readonly IMeterCommService m_meterCommService;

        /// <summary>
        /// Indexed by the log type of each progress callback, so its order must match logBoolArray
        /// below. A type above 3 throws IndexOutOfRangeException.
        /// </summary>
        private readonly string[] m_names = new[] {"First Log", "Second Log", "Flow Events Log", "System Events Log"};

        public LogTime LogTime { get; set; }

        public LogFormat LogFormat { get; set; }

        public string PathFile { get; set; }

        public byte LogPrecision { get; set; }

        public LogsDownloadManager(IMeterCommService pMeterCommService)
        {
            m_meterCommService = pMeterCommService;
        }

        public void DownloadLogs(bool pFirst, bool pSecond, bool pFlow, bool pSystem, LogsDownloadUpdateDelegate pLogsDownloadUpdateDelegate, LogsDownloadFinishedDelegate pLogsDownloadFinishedDelegate)
        {
            // Both delegates are checked before anything is sent, so a null callback never starts
            // a download.
            if (pLogsDownloadFinishedDelegate == null)
            {
                throw new ArgumentNullException("pLogsDownloadFinishedDelegate");
            }

            if (pLogsDownloadUpdateDelegate == null)
            {
                throw new ArgumentNullException("pLogsDownloadUpdateDelegate");
            }

            // The flag order is first, second, flow, system, the same as m_names.
            var logBoolArray = new[] {pFirst, pSecond, pFlow, pSystem};

            // The second callback runs once, when the whole operation ends, and passes the success
            // flag and extended status to the finished delegate.
            m_meterCommService.ExecuteOperationAsync(new DownloadMeterLogsOperation(LogTime, LogFormat, LogPrecision, logBoolArray, (pType, pValue, pData, pLast, rtcTime) =>
                {
                    // For example, type 2 with value 37.26 gives "Flow Events Log:  37.3 %",
                    // because F1 keeps one decimal.
                    pLogsDownloadUpdateDelegate(m_names[(int) pType] + ":  " + pValue.ToString("F1") + " %");

                    // Only the final callback for a log writes the file, passing the data and the
                    // RTC time that came with it.
                    if (pLast)
                    {
                        WriteLogsToFile(pType, pData, rtcTime);
                    }
                }), 
            pOperation => pLogsDownloadFinishedDelegate(pOperation.IsOperationSuccessful(), pOperation.ExtendedStatus));
        }

        public void ClearLogs(LogsClearFinishedDelegate pLogsClearFinishedDelegate)
        {
            if (pLogsClearFinishedDelegate == null)
            {
                throw new ArgumentNullException("pLogsClearFinishedDelegate");
            }

            // Passes the meter's response to the caller unchanged.
            m_meterCommService.ClearMeterLogs(pReponse => pLogsClearFinishedDelegate(pReponse));
        }
    }
}
