/*
 * Checks that each settings page's Get and Set operations round-trip through the meter. It also
 * covers Table3 and extended Table3 writes, ASIC register and memory access, and how
 * ExecuteOperationAsync reports an operation that throws or runs while disconnected. Pages maps a
 * page name, used as theory data, to three things: a factory for a fresh Get, a builder that makes
 * the Set from a completed Get's DTOs, and the names of Get properties the Set leaves unwritten.
 * The round-trip test reads a page twice, fills one copy with new numbers, writes it, reads again
 * and compares JSON, then writes the untouched copy back. Every test first ensures a connection
 * through MeterOps.Connected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.Service.Operations;
using Octave.Communication.Service.Operations.Get;
using Octave.Communication.Service.Operations.Set;
using Xunit;

namespace Octave.Tests.Communication
{
    public class PageOperationTests
    {
        /// <summary>Each page: its Get operation, its Set operation built from a Get's values, and the Get values the Set does not write.</summary>
        private static readonly Dictionary<string, (Func<OperationBase> Get, Func<OperationBase, OperationBase> Set, string[] Kept)> Pages =
            new Dictionary<string, (Func<OperationBase>, Func<OperationBase, OperationBase>, string[])>
            {
                // Each Set builder passes on the DTO instances of the Get it is given, so after
                // Fill has changed that Get the Set writes the filled values.
                ["meter info"] = Page(() => new GetMeterInfoOperation(true), g => new SetMeterInfoOperation(g.DeviceIdDTO, g.GeometryDTO, g.PipeStandardTypeDTO, true)),
                ["clock"] = Page(() => new GetClockSettingsOperation(), g => new SetClockSettingsOperation(g.RTCDateTimeDTO, g.HolidayDTO, g.CommunicationTimeoutDTO)),
                ["display"] = Page(() => new GetDisplaySettingsOperation(),
                    g => new SetDisplaySettingsOperation(g.DisplaySettingsDTO, g.MeterEventTypeDTO, g.DisplayFactorDTO, null, g.FlowDisplayFilterDTO, null),
                    nameof(GetDisplaySettingsOperation.FlowLimitDTO), nameof(GetDisplaySettingsOperation.FlowAlarmDTO)),
                ["outputs"] = Page(() => new GetOutputSettingsOperation(), g => new SetOutputSettingsOperation(g.CommunicationModeDTO, g.EncoderInterfaceDTO,
                    g.PulseParametersDTO, g.Q420ParametersDTO, g.ModbusInterfaceDTO, g.AlarmOverPulseDTO, g.CzBaseConfigDTO, g.CzConfigDTO, g.MbusInterfaceDTO,
                    g.MbusPulseAlarmDTO, g.MbusAdvancedCnfgDTO, null, new EncoderExtInterfaceDTO { EncoderExtConfigDTO = g.EncoderExtConfigDTO,
                        EncoderModeDTO = g.EncoderInterfaceDTO.EncoderModeDTO, EncoderParametersDTO = g.EncoderInterfaceDTO.EncoderConfigParamsDTO.EncoderParametersDTO,
                        EncoderPulsesDTO = g.EncoderInterfaceDTO.EncoderPulsesDTO }, g.PulseParAdvDTO)),
                ["measurement parameters"] = Page(() => new GetMeasurementParametersOperation(),
                    g => new SetMeasurementParametersOperation(g.SystemTicksDTO, g.AsicConfigurationSetDTO, g.AsicHighLowSetupDTO)),
                ["measure thresholds"] = Page(() => new GetMeasureThresholdOperation(), g => new SetMeasureThresholdOperation(g.FlowLimitDTO)),
                ["alarm thresholds"] = Page(() => new GetAlarmThresholdOperation(), g => new SetAlarmThresholdOperation(g.FlowAlarmDTO, g.AlarmCfgDTO, g.FlowAlarmDurationDTO, null)),
                ["log parameters"] = Page(() => new GetLogParamConfigOperation(), g => new SetLogParamConfigOperation(g.LogParamConfigDTO)),
                ["pressure"] = Page(() => new GetPressureConfigOperation(), g => new SetPressureConfigOperation(g.PressureSensorCfgDTO)),
                ["security table"] = Page(() => new GetSecuritySettingsOperation(), g => new SetSecuritySettingsOperation(g.SecurityConfigurationDTO)),
                ["simulation"] = Page(() => new GetSimulationParametersOperation(), g => new SetSimulationParametersOperation(g.SimulationParametersDTO)),
                ["special functions"] = Page(() => new GetSpecialFunctionsOperation(), g => new SetSpecialFunctionsOperation(g.SleepModeCfgDTO)),
            };

        /// <summary>
        /// Wraps typed lambdas into the untyped tuple: the stored Set delegate casts its
        /// OperationBase back to T, so it must receive the Get type of the same page or the cast
        /// throws InvalidCastException.
        /// </summary>
        private static (Func<OperationBase>, Func<OperationBase, OperationBase>, string[]) Page<T>(Func<T> get, Func<T, OperationBase> set, params string[] kept)
            where T : OperationBase => (get, g => set((T)g), kept);

        [Theory]
        [InlineData("meter info")]
        [InlineData("clock")]
        [InlineData("display")]
        [InlineData("outputs")]
        [InlineData("measurement parameters")]
        [InlineData("measure thresholds")]
        [InlineData("alarm thresholds")]
        [InlineData("log parameters")]
        [InlineData("pressure")]
        [InlineData("security table")]
        [InlineData("simulation")]
        [InlineData("special functions")]
        public void SetOperation_WritesThePage_AndTheGetOperationReadsItBack(string name)
        {
            MeterOps.Connected();
            // A name missing from Pages throws KeyNotFoundException.
            var page = Pages[name];
            // Two separate Gets give two independent object graphs: before stays as read for the
            // restore, and written is the one Fill changes.
            var before = MeterOps.Run(page.Get());
            var written = MeterOps.Run(page.Get());
            MeterOps.Fill(written, page.Kept);
            // Fails early if Fill changed nothing, since an unchanged page would read back equal
            // without proving the write.
            Assert.NotEqual(MeterOps.Json(before), MeterOps.Json(written));
            try
            {
                Assert.Equal(ResponseStatus.Success, MeterOps.Run(page.Set(written)).OperationStatus);

                // A third Get reads the page from the meter, and it must serialize exactly like
                // the filled copy.
                Assert.Equal(MeterOps.Json(written), MeterOps.Json(MeterOps.Run(page.Get())));
            }
            finally
            {
                // Restores the values first read whatever the outcome; its status is not checked.
                MeterOps.Run(page.Set(before));
            }
        }

        /// <summary>
        /// Rows of 3 points come back whole. Rows of 25 report size 25, but the result holds only
        /// the first 23 points.
        /// </summary>
        [Theory]
        [InlineData(false, 3, 3)]
        [InlineData(false, 25, 23)]
        [InlineData(true, 3, 3)]
        [InlineData(true, 25, 23)]
        public void Table3Operations_WriteThePoints_AndReadBackTheTableSizeAtMost23(bool extended, int size, int expected)
        {
            MeterOps.Connected();
            var range = Enumerable.Range(0, size);
            try
            {
                if (extended)
                {
                    // Point values derive from the index and are exact in binary, so the JSON
                    // comparison is exact; for example, i = 4 gives Re 400, Kfactor 1.5 and
                    // KtbFactor 1.0.
                    var points = range.Select(i => new Table3ExPointDTO { Idx = (ushort)i, Re = 100 * i, Kfactor = 1 + i / 8.0, KtbFactor = i / 4.0 }).ToList();
                    var operation = MeterOps.Run(new SetTable3ExtendedOperation(new Table3ExParametersDTO { Size = (uint)size }, points));
                    // The Set operation carries its own read-back results, so no separate Get is
                    // run.
                    Assert.Equal(size, (int)operation.Table3ParametersDTOResult.Size);
                    Assert.Equal(MeterOps.Json(points.Take(expected)), MeterOps.Json(operation.Table3PointsResult));
                }
                else
                {
                    var points = range.Select(i => new Table3PointDTO { Idx = (ushort)i, Re = 100 * i, C = 1 + i / 8.0 }).ToList();
                    var operation = MeterOps.Run(new SetTable3Operation(new Table3ParametersDTO { Size = (uint)size }, points));
                    Assert.Equal(size, (int)operation.Table3ParametersDTOResult.Size);
                    Assert.Equal(MeterOps.Json(points.Take(expected)), MeterOps.Json(operation.Table3PointsResult));
                }
            }
            finally
            {
                // Both tables go back to default parameters and empty lists, whichever one the row
                // wrote.
                MeterOps.Run(new SetTable3Operation(new Table3ParametersDTO(), new List<Table3PointDTO>()));
                MeterOps.Run(new SetTable3ExtendedOperation(new Table3ExParametersDTO(), new List<Table3ExPointDTO>()));
            }
        }

        [Fact]
        public void AsicRegisterAndMemoryOperations_WriteAndReadEachAddressApart()
        {
            MeterOps.Connected();
            // Every write happens before any read, so a later write landing on an earlier address
            // would show up in the second loop.
            foreach (var (offset, value) in new (ushort, ushort)[] { (0x10, 0x1234), (0x11, 0xBEEF) })
            {
                Assert.Equal(ResponseStatus.Success, MeterOps.Run(new SetAsicRegisterOperation(new DFlowAsicRegisterDTO { Offset = offset, Value = value })).OperationStatus);
                // ~value promotes to int with the high bits set, and the ushort cast keeps the low
                // 16 bits; for example, ~0x1234 becomes 0xEDCB. The complement keeps a read from
                // the wrong space from matching.
                Assert.Equal(ResponseStatus.Success, MeterOps.Run(new SetAsicMemoryOperation(new DFlowAsicMemoryDTO { Base = 0x200, Offset = offset, Value = (ushort)~value })).OperationStatus);
            }

            foreach (var (offset, value) in new (ushort, ushort)[] { (0x10, 0x1234), (0x11, 0xBEEF) })
            {
                var register = MeterOps.Run(new GetAsicRegisterOperation(new DFlowAsicRegisterDTO { Offset = offset })).DFlowAsicRegisterDTO;
                var memory = MeterOps.Run(new GetAsicMemoryOperation(new DFlowAsicMemoryDTO { Base = 0x200, Offset = offset })).DFlowAsicMemoryDTO;
                Assert.Equal((offset, value), (register.Offset, register.Value));
                Assert.Equal((offset, (ushort)~value), (memory.Offset, memory.Value));
            }
        }

        [Fact]
        public void ExecuteOperationAsync_ReportsFailure_WhenTheOperationThrows()
        {
            MeterOps.Connected();

            // A null point list makes the operation fail, yet ExecuteOperationAsync still
            // completes, so MeterOps.Run returns and the status can be checked.
            var operation = MeterOps.Run(new SetTable3Operation(new Table3ParametersDTO(), null));

            Assert.Equal(ResponseStatus.Failure, operation.OperationStatus);
            Assert.Null(operation.Table3PointsResult);
        }

        [Fact]
        public void GetOperation_ReportsTheMetersRefusal_AndLeavesItsValuesUnset_WhenNotConnected()
        {
            MeterOps.Connected();
            // Disconnects directly rather than through Reconnect, which would connect again at
            // once.
            Meter.Await<ResponseStatus>(done => Meter.Service.Disconnect((t, s) => done(s)));
            try
            {
                var operation = MeterOps.Run(new GetMeterInfoOperation(true));

                // The refusal shows up as NotInit, and the DTO the Get would fill stays null.
                Assert.Equal(ResponseStatus.NotInit, operation.OperationStatus);
                Assert.Null(operation.DeviceIdDTO);
            }
            finally
            {
                // Reconnects whatever the outcome, so later tests start connected.
                MeterOps.Connected();
            }
        }
    }
}
