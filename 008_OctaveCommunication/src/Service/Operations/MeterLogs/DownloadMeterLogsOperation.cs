/*
 * Downloads the meter's data and event logs in chunks into one accumulated DTO per log type,
 * reports progress to a callback and traces each step to a text file. DoOperation reads how many
 * entries one command may return, resets the trace file, then runs GetLog for each enabled type in
 * enum order. GetLog reads the entry count and the meter clock, then fetches inclusive index
 * ranges and appends each result, or an error item, to Data. A failed count or clock read stops
 * the download, while a failed chunk is recorded and the loop goes on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.DataTypes.Log;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.Service.Operations.Delegates;
using OctaveCommBase = Octave.Communication.OctaveComm.Adapter.DataTypes.Log.BaseLog;

namespace Octave.Communication.Service.Operations.MeterLogs {
    public class DownloadMeterLogsOperation : OperationBase {
        #region Properties

        /// <summary>
        /// One entry per log type, indexed by the type's int value; chunks are appended in place,
        /// and the same objects are passed to the progress callback, so the caller sees them grow.
        /// </summary>
        public OctaveCommBase[] Data { get; private set; }

        private readonly DownloadLogsProgressDelegate m_progressUpdateCallback;
        /// <summary>
        /// One flag per LogsType value; a false flag skips that type.
        /// </summary>
        private readonly bool[] m_enable;

        /// <summary>
        /// Clock from the latest type that had entries; it is sent with every progress
        /// notification.
        /// </summary>
        private RTCDateTimeDTO m_rtcDateTimeDTO;

        /// <summary>
        /// Chunk counters shared by all types; they only ever grow.
        /// </summary>
        private int Failed { get; set; }
        private int Succeeded { get; set; }

        #endregion

        /// <summary>
        /// The flags are copied only when the array has exactly one entry per LogsType value. A
        /// null or wrongly sized array leaves every flag false, so nothing is downloaded. Indexing
        /// by (int)type assumes the values run from 0 to count minus one.
        /// </summary>
        public DownloadMeterLogsOperation(LogTime logTime, LogFormat logFormat, byte logPrecision, bool[] pEnable,
            DownloadLogsProgressDelegate pProgressUpdateCallback) {
            initializeLogData(logTime, logFormat, logPrecision);
            m_progressUpdateCallback = pProgressUpdateCallback;
            var logsTypeCount = Enum.GetValues(typeof(LogsType)).Length;
            m_enable = new bool[logsTypeCount];
            if (pEnable != null && pEnable.Length == Enum.GetValues(typeof(LogsType)).Length) {
                foreach (var type in Enum.GetValues(typeof(LogsType)).Cast<LogsType>()) {
                    m_enable[((int) type)] = pEnable[((int) type)];
                }
            }
        }

        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter) {
            // Set first so that an early return does not leave a success status; GetLog overwrites
            // it for each type it processes.
            ExtendedStatus = OperationExtendedStatus.Failure;
            GetMaxLogInOneCommandResponse maxLogResponse = pOctaveCommAdapter.GetMaxLogInOneCommand();
            if (CheckForErrorAndUpdateStatus(maxLogResponse)) return;

            // Sets the trace path and deletes the old file, so it must run before any trace call
            // below.
            LogsLogFile.StartLogging();

            // The first GetLog that returns false ends the download, so later types are skipped
            // and ExtendedStatus is left at Failure.
            foreach (LogsType type in Enum.GetValues(typeof(LogsType)).Cast<LogsType>()) {
                if (m_enable[((int) type)]) {
                    bool res = GetLog(type, maxLogResponse.MaxLogs, pOctaveCommAdapter);
                    if (!res) return;
                }
            }
        }

        /// <summary>
        /// True only for firmware with major version 4 and minor version 3; a response with Failure
        /// status counts as not supported.
        /// </summary>
        private bool IsPressureSensorSupported(MeterCommAdapter pOctaveCommAdapter) {
            GetFWVersionResponse getFWVersionResponse = pOctaveCommAdapter.GetFirmwareVersion();
            if (getFWVersionResponse.ResponseStatus == ResponseStatus.Failure) {
                return false;
            }

            return getFWVersionResponse.FWSoftwareVersionDTO.DeviceVersionDTO.Major == 4 &&
                   getFWVersionResponse.FWSoftwareVersionDTO.DeviceVersionDTO.Minor == 3;
        }

        /// <summary>
        /// Shrinks the chunk by one when the last chunk would hold a single entry. Example: count
        /// 21 with max 10 gives 21 % 10 = 1, so chunks of 9 are used: 0-8, 9-17, 18-20. A zero
        /// maximum throws DivideByZeroException.
        /// </summary>
        private int GetActualMaxLogs(int count, int iMaxLogs) {
            int iActualMaxLogs = iMaxLogs;

            if (count % iMaxLogs == 1) {
                iActualMaxLogs = iMaxLogs - 1;
            }

            return iActualMaxLogs;
        }

        /// <summary>
        /// GetLog casts the FirstLog and SecondLog entries to DataLogDTO and the FlowEvent and
        /// SystemEvent entries to EventLogDTO, so those enum values must index the matching kind
        /// here.
        /// </summary>
        private void initializeLogData(LogTime logTime, LogFormat logFormat, byte logPrecision) {
            Data = new OctaveCommBase[]
            {
                new DataLogDTO(logTime, logFormat, logPrecision),
                new DataLogDTO(logTime, logFormat, logPrecision),
                new EventLogDTO(logTime, logFormat),
                new EventLogDTO(logTime, logFormat)
            };
        }

        #region Log Operation

        private bool GetLog(LogsType pType, int iOriginalMaxLogs, MeterCommAdapter pOctaveCommAdapter) {
            bool pass = true;
            LogsLogFile.TraceStartStep(pType);
            // Sent before this type's clock read, so it carries the previous type's clock, or null
            // if none has been read yet.
            NotifyProgress(pType, 0, false);
            var iType = (int) pType;
            GetDataLogCountResponse countResponse = pOctaveCommAdapter.GetDataLogCount(iType);
            int iMaxLogs = GetActualMaxLogs(countResponse.Count, iOriginalMaxLogs);
            LogsLogFile.TraceFunction("GetDataLogCount", countResponse.ResponseStatus);
            // A failed count fails the type with nothing else read; a count below 1 reports 100%
            // and finished at once, skipping the clock read.
            if (CheckForErrorAndUpdateStatus(countResponse)) pass = false;
            else if (countResponse.Count < 1) NotifyProgress(pType, 100.0f, true);
            else {
                // Add log count
                LogsLogFile.TraceCount(pType, countResponse.Count);
                // Get Start log time
                GetRTCDataTimeResponse rtcDataTimeResponse = pOctaveCommAdapter.GetRTCDataTime();
                LogsLogFile.TraceFunction("GetRTCDataTime", rtcDataTimeResponse.ResponseStatus);
                // A failed clock read fails the type before any chunk is fetched.
                if (CheckForErrorAndUpdateStatus(rtcDataTimeResponse)) pass = false;
                else {
                    m_rtcDateTimeDTO = rtcDataTimeResponse.RtcDateTimeDTO;

                    // Example: count 25 with max 10 gives 2 loops plus a remainder of 5, so there
                    // are 3 chunks: 0-9, 10-19 and 20-24. An even split sets the remainder to the
                    // full size, so the last chunk stays full.
                    int iLoopCount = countResponse.Count / iMaxLogs;
                    int iRemainingCount = countResponse.Count % iMaxLogs;
                    if (iRemainingCount != 0) iLoopCount++;
                    else iRemainingCount = iMaxLogs;

                    bool pressure = IsPressureSensorSupported(pOctaveCommAdapter);

                    // Loop Send getDataLog, append to properties
                    for (int iLoopIndex = 0; iLoopIndex < iLoopCount; iLoopIndex++) {
                        int iFrom = iLoopIndex * iMaxLogs;
                        // The remainder is never zero here, so the last chunk always ends at the
                        // final index.
                        int iTo = iLoopIndex == (iLoopCount - 1) && iRemainingCount != 0
                            ? iFrom + iRemainingCount - 1
                            : iFrom + iMaxLogs - 1;

                        LogsLogFile.TraceFromTo(pType, iFrom, iTo);
                        switch (pType) {
                            // Data Logs
                            case LogsType.FirstLog:
                            case LogsType.SecondLog:
                                GetDataLogResponse getDataLogResponse = null;
                                if (pressure) {
                                    getDataLogResponse = pOctaveCommAdapter.GetPressureDataLog(iType, iFrom, iTo);
                                    LogsLogFile.TraceFunction("GetPressureDataLog",
                                        getDataLogResponse.ResponseStatus);
                                }
                                else {
                                    getDataLogResponse = pOctaveCommAdapter.GetDataLog(iType, iFrom, iTo);
                                    LogsLogFile.TraceFunction("GetDataLog", getDataLogResponse.ResponseStatus);
                                }

                                var DataLogData = Data[iType] as DataLogDTO;
                                // A failed chunk is replaced by an error item holding the loop
                                // index, range and status, and the loop continues; pass stays
                                // true, so this only lowers the final status.
                                if (CheckForErrorAndUpdateStatus(getDataLogResponse)) {
                                    Failed++;
                                    DataLogData.ListDataLogItemDTO.Add(
                                        new DataLogItemErrorDTO(iLoopIndex, iFrom, iTo, getDataLogResponse.ResponseStatus));
                                }
                                else {
                                    // Duration and clock are taken from the first successful
                                    // chunk; later chunks only add items.
                                    if (DataLogData.RTCDateTimeDTO == null) {
                                        DataLogData.Duration = getDataLogResponse.DataLogDTO.Duration;
                                        DataLogData.RTCDateTimeDTO = getDataLogResponse.DataLogDTO.RTCDateTimeDTO;
                                    }

                                    Succeeded++;
                                    DataLogData.ListDataLogItemDTO.AddRange(getDataLogResponse.DataLogDTO
                                        .ListDataLogItemDTO);
                                }

                                break;
                            // Event Logs
                            case LogsType.FlowEvent:
                            case LogsType.SystemEvent:
                                GetDataEventLogResponse getDataEventLogResponse = pOctaveCommAdapter.GetDataEventLog(
                                    iType, iFrom, iTo);
                                LogsLogFile.TraceFunction("GetDataEventLog", getDataEventLogResponse.ResponseStatus);
                                var EventLogData = Data[iType] as EventLogDTO;
                                // Handled like the data logs: a failed chunk becomes an error item
                                // and the download goes on.
                                if (CheckForErrorAndUpdateStatus(getDataEventLogResponse)) {
                                    Failed++;
                                    EventLogData.ListDataEventLogItemDTO.Add(new EventErrorLogItemDTO(iLoopIndex,
                                        iFrom, iTo, getDataEventLogResponse.ResponseStatus));
                                }
                                else {
                                    Succeeded++;
                                    EventLogData.ListDataEventLogItemDTO.AddRange(getDataEventLogResponse
                                        .ListEventStrDTO.ListDataEventLogItemDTO);
                                }

                                break;
                        }

                        // Example: after chunk 10-19 of 25 entries, (19 + 1) / 25 * 100 = 80; the
                        // final chunk ends at count - 1 and so gives 100.
                        float fProgressValue = ((float) (iTo + 1) / (countResponse.Count)) * 100;
                        // The last flag is true only on the final chunk of this type.
                        NotifyProgress(pType, fProgressValue, iLoopIndex == (iLoopCount - 1));
                        LogsLogFile.TraceUpdate(fProgressValue);
                    }
                }
            }

            // A failed count or clock query gives Failure. Otherwise Succeeded is never negative,
            // so this yields Success when no chunk failed and SuccessWithNote otherwise. The
            // counters add up across all types.
            ExtendedStatus = !pass ? OperationExtendedStatus.Failure : Succeeded >= 0
                ? Failed <= 0 ? OperationExtendedStatus.Success : OperationExtendedStatus.SuccessWithNote
                : OperationExtendedStatus.Failure_SpecialFunctionalityNotSupported;

            return pass;
        }

        #endregion

        /// <summary>
        /// The callback is optional and receives the type, the percent, that type's accumulated DTO
        /// as it stands, the last flag and the latest clock.
        /// </summary>
        private void NotifyProgress(LogsType pType, float pValue, bool last) {
            m_progressUpdateCallback?.Invoke(pType, pValue, Data[(int) pType], last, m_rtcDateTimeDTO);
        }
    }

    /// <summary>
    /// Static trace writer: StartLogging places the file next to the running assembly and clears
    /// it, and each Trace call appends one line.
    /// </summary>
    public class LogsLogFile {
        /// <summary>
        /// When false, Trace writes nothing, though StartLogging still deletes the old file.
        /// </summary>
        public static bool Enable { get; set; } = true;
        private const string FILE_NAME = "LogsLog.txt";
        /// <summary>
        /// Shared by all downloads; it is null until StartLogging runs.
        /// </summary>
        private static string m_fileFullpath;

        public static void StartLogging() {
            m_fileFullpath = Path.Combine(
                Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), FILE_NAME);
            if (File.Exists(m_fileFullpath))
                File.Delete(m_fileFullpath);

            Trace("Download Logs - " + DateTime.Now.ToString("dd/MM/yyyy HH:mm"));
        }

        public static void Trace(string str) {
            if (!Enable) return;

            // The file is opened in append mode and closed after every line, so nothing stays open
            // between calls.
            using (StreamWriter sw = new StreamWriter(m_fileFullpath, true)) {
                sw.WriteLine(str);
            }
        }

        public static void TraceLoggingPath(string path) {
            Trace("Full Logs file path: " + path);
        }

        public static void TraceStartStep(LogsType type) {
            Trace("\r\nStart " + TypeName(type));
        }

        public static void TraceCount(LogsType type, int count) {
            Trace(GroupName(type) + " Count = " + count.ToString());
        }

        public static void TraceFromTo(LogsType type, int from, int to) {
            Trace(GroupName(type) + " from index " + from.ToString() + " to " + to);
        }

        public static void TraceUpdate(double percent) {
            Trace(percent.ToString("F1") + " percent Done");
        }

        /// <summary>
        /// Success appends Pass to the name; any other status appends a failure marker and the
        /// status as an int.
        /// </summary>
        public static void TraceFunction(String name, ResponseStatus error) {
            var msg = name;
            if (error == ResponseStatus.Success)
                msg += " Pass";
            else {
                msg += "Fail - Error: ";
                msg += ((int) error).ToString();
            }

            Trace(msg);
        }

        /// <summary>
        /// Data logs map to Logs and event logs to Events; any other value gives an empty string.
        /// </summary>
        private static string GroupName(LogsType type) {
            string name = "";
            switch (type) {
                case LogsType.FirstLog:
                case LogsType.SecondLog:
                    name = "Logs";
                    break;
                case LogsType.FlowEvent:
                case LogsType.SystemEvent:
                    name = "Events";
                    break;
            }

            return name;
        }

        private static string TypeName(LogsType type) {
            string name = "";
            switch (type) {
                case LogsType.FirstLog:
                    name = "Fist Log";
                    break;
                case LogsType.SecondLog:
                    name = "Second Log";
                    break;
                case LogsType.FlowEvent:
                    name = "Flow Event";
                    break;
                case LogsType.SystemEvent:
                    name = "System Event";
                    break;
            }

            return name;
        }
    }
}
