/*
 * Tests downloading and clearing the meter's four logs: two data logs and two event logs. Download
 * runs DownloadMeterLogsOperation with a chosen set of enabled logs and records each progress
 * callback as type, percentage and last flag. DataItems and EventItems pick a log's items out of
 * the operation's Data, indexed by LogsType. The firmware 4.3 test updates the meter first and
 * restores 4.17.0 afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.DataTypes.Log;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.Service.Operations.MeterLogs;
using Xunit;

namespace Octave.Tests.Communication
{
    public class LogsTests
    {
        /// <summary>
        /// Enables each of the four logs.
        /// </summary>
        private static readonly bool[] All = { true, true, true, true };

        /// <summary>Downloads the enabled logs (a new connection finds the meter's logs full).</summary>
        private static (DownloadMeterLogsOperation Operation, List<(LogsType Type, float Value, bool Last)> Progress) Download(bool reconnect, bool[] enable)
        {
            if (reconnect) MeterOps.Reconnect();
            var progress = new List<(LogsType, float, bool)>();
            // The callback keeps the type, value and last flag and drops the data and time
            // arguments.
            var operation = MeterOps.Run(new DownloadMeterLogsOperation(LogTime.Meter, LogFormat.European, 3, enable, (type, value, data, last, time) => progress.Add((type, value, last))));
            Assert.Equal(ResponseStatus.Success, operation.OperationStatus);
            return (operation, progress);
        }

        private static List<BaseDataLogItemDTO> DataItems(DownloadMeterLogsOperation operation, LogsType type) => ((DataLogDTO)operation.Data[(int)type]).ListDataLogItemDTO;

        private static List<BaseEventLogItemDTO> EventItems(DownloadMeterLogsOperation operation, LogsType type) => ((EventLogDTO)operation.Data[(int)type]).ListDataEventLogItemDTO;

        [Fact]
        public void DownloadMeterLogs_FetchesBothDataLogsAndBothEventLogs_InChunksOfTheMetersLimit()
        {
            var (operation, progress) = Download(true, All);

            Assert.Equal(OperationExtendedStatus.Success, operation.ExtendedStatus);
            // Full logs hold 48 and 24 data items and 12 and 6 events.
            Assert.Equal(new[] { 48, 24 }, new[] { LogsType.FirstLog, LogsType.SecondLog }.Select(t => DataItems(operation, t).Count));
            Assert.Equal(new[] { 12, 6 }, new[] { LogsType.FlowEvent, LogsType.SystemEvent }.Select(t => EventItems(operation, t).Count));
            var (first, second) = (DataItems(operation, LogsType.FirstLog), DataItems(operation, LogsType.SecondLog));
            Assert.Equal((0.25, 0.0), (first[0].Positive, first[0].Negative));
            // Negatives are rounded to two places because float values do not compare exactly.
            Assert.Equal((12.0, 0.47), (first[47].Positive, System.Math.Round(first[47].Negative, 2)));
            Assert.Equal((12.0, 0.23), (second[23].Positive, System.Math.Round(second[23].Negative, 2)));
            Assert.Equal(new[] { LogsEventType.Leakage, LogsEventType.PipeBurst, LogsEventType.ReverseFlow, LogsEventType.Dry },
                EventItems(operation, LogsType.FlowEvent).Take(4).Cast<EventLogItemDTO>().Select(e => e.EvenType).ToArray());
            Assert.Equal(LogsEventType.CriticalChange, EventItems(operation, LogsType.SystemEvent).Cast<EventLogItemDTO>().First().EvenType);
            // The first log arrives in chunks of 10 of its 48 items after an initial 0 report:
            // 10/48 is 20.8%, 20/48 is 41.7%, 30/48 is 62.5%, 40/48 is 83.3% and 48/48 is 100%.
            Assert.Equal(new[] { 0f, 20.8f, 41.7f, 62.5f, 83.3f, 100f }, progress.Where(p => p.Type == LogsType.FirstLog).Select(p => (float)System.Math.Round(p.Value, 1)));
            // Every log's last report is 100 with its last flag set.
            Assert.All(new[] { LogsType.FirstLog, LogsType.SecondLog, LogsType.FlowEvent, LogsType.SystemEvent }, t => Assert.Equal((t, 100f, true), progress.Last(p => p.Type == t)));
        }

        [Fact]
        public void DownloadMeterLogs_ReadsThePressureDataLog_OnFirmware4_3()
        {
            try
            {
                // On firmware 4.3 the first log holds pressure items.
                Assert.Equal(ResponseStatus.Success, FirmwareUpdateTests.Update(FirmwareUpdateTests.HexFile(4, 3, 0)).Operation.OperationStatus);

                var (operation, _) = Download(true, new[] { true, false, false, false });

                var items = DataItems(operation, LogsType.FirstLog).Cast<PressureDataLogItemDTO>().ToList();
                Assert.Equal(48, items.Count);
                Assert.Equal(new[] { 45, 40, 50, 46 }, new int[] { items[0].PsiPressure, items[0].PsiPressueMinimum, items[0].PsiPressureMaximum, items[0].PsiPressureAverage });
                Assert.Equal(12.0, items[47].Positive);
                // The flow event log comes back empty because only the first log was enabled.
                Assert.Empty(EventItems(operation, LogsType.FlowEvent));
            }
            finally
            {
                Assert.Equal(ResponseStatus.Success, FirmwareUpdateTests.Update(FirmwareUpdateTests.HexFile(4, 17, 0)).Operation.OperationStatus);
            }
        }

        [Fact]
        public void ClearMeterLogs_EmptiesEveryLog()
        {
            MeterOps.Reconnect();
            var clear = MeterOps.Single(d => Meter.Service.ClearMeterLogs(d));
            // Clearing every log is answered with the ClearDataLog response type.
            Assert.Equal((MeterCommandType.ClearDataLog, ResponseStatus.Success), (clear.ResponseType, clear.ResponseStatus));

            // No reconnect here, since a new connection would find the logs full again.
            var (operation, progress) = Download(false, All);

            Assert.Equal(OperationExtendedStatus.Success, operation.ExtendedStatus);
            // The first two entries of Data are the data logs, and the other two are the event
            // logs.
            Assert.All(operation.Data.Take(2), log => Assert.Empty(((DataLogDTO)log).ListDataLogItemDTO));
            Assert.All(operation.Data.Skip(2), log => Assert.Empty(((EventLogDTO)log).ListDataEventLogItemDTO));
            // Each of the four logs still ends with a 100% last report when it is empty.
            Assert.Equal(4, progress.Count(p => p.Value == 100f && p.Last));
        }
    }
}
