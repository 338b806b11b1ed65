using System;
using System.IO;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.DataTypes.Log;
using Octave.Communication.Service.Operations.MeterLogs;
using Octave.WaterMeter.MeterLogic.DataObjects;

namespace Octave.WaterMeter.MeterLogs
{
    public partial class LogsDownloadManager
    {
        /// <summary>
        /// Appends the log, under its name, to the file at PathFile. A data log ends at its own
        /// time stamp, else at the meter clock read for the download.
        /// </summary>
        private void WriteLogsToFile(LogsType pType, BaseLog pData, RTCDateTimeDTO pRtcTime)
        {
            LogsLogFile.TraceLoggingPath(PathFile);
            var endTime = pData.RTCDateTimeDTO ?? pRtcTime;
            using (var file = new StreamWriter(PathFile, true))
            {
                file.WriteLine(m_names[(int) pType]);
                pData.WriteLog(file, pRtcTime, endTime == null ? DateTime.Now : ToDateTime(endTime), ToDateTime);
            }
        }

        private static DateTime ToDateTime(RTCDateTimeDTO pRtcDateTime)
        {
            return RTCDateTime.From(pRtcDateTime).SystemDateTime;
        }
    }
}
