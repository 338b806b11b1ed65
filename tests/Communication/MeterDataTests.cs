/*
 * Holds MeterOps, the shared helpers that turn Meter.Service's callback-style calls into blocking
 * ones through Meter.Await, and tests that load the whole meter into ConfigurationDTO and
 * FunctionsDTO and write it back. The write test follows one pattern. It loads, keeps JSON clones
 * as the original, overwrites settable numbers with Fill, saves, reloads and compares, and saves
 * the original back in finally. JSON strings serve as deep equality, so two graphs count as equal
 * when they serialize alike. Fill's counter is static, so the values it writes keep changing
 * across calls within the test process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Delegates;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.Service.DataObjects;
using Octave.Communication.Service.Operations;
using Octave.Communication.Service.Operations.Set;
using Xunit;

namespace Octave.Tests.Communication
{
    /// <summary>Whole-meter reads and writes, and operation runs, shared by the communication test files.</summary>
    internal static class MeterOps
    {
        /// <summary>
        /// Each progress report adds its command type to the optional list, and the completion
        /// hands over status, configuration and functions. A null events callback becomes one that
        /// ignores every event.
        /// </summary>
        public static (ResponseStatus Status, ConfigurationDTO Configuration, FunctionsDTO Functions) Load(List<MeterCommandType> progress = null, ReceivedEventCallbackDelegate events = null) =>
            Meter.Await<(ResponseStatus, ConfigurationDTO, FunctionsDTO)>(done => Meter.Service.ConnectAndAcquireMeterData(
                Meter.Connection, t => progress?.Add(t), (t, s, c, f) => done((s, c, f)), events ?? (e => { })));

        public static ResponseStatus Save(ConfigurationDTO configuration, FunctionsDTO functions) =>
            Meter.Await<ResponseStatus>(done => Meter.Service.SetMeterData(configuration, functions, _ => { }, (t, s) => done(s)));

        public static void Connected()
        {
            // Loads only when not connected, so tests can call this repeatedly; loading is what
            // opens the connection here.
            if (!Meter.Service.IsConnected()) Assert.Equal(ResponseStatus.Success, Load().Status);
        }

        public static void Reconnect()
        {
            // Waits for Disconnect to complete, so Connected then sees IsConnected false and loads
            // again.
            if (Meter.Service.IsConnected()) Meter.Await<ResponseStatus>(done => Meter.Service.Disconnect((t, s) => done(s)));
            Connected();
        }

        /// <summary>
        /// The completion hands back an OperationBase; the cast throws InvalidCastException if that
        /// object is not a T.
        /// </summary>
        public static T Run<T>(T operation) where T : OperationBase =>
            (T)Meter.Await<OperationBase>(done => Meter.Service.ExecuteOperationAsync(operation, o => done(o)));

        public static MeterResponseBase Single(Action<Octave.Communication.Service.Delegates.SingleOperationCompletedDelegate> call) =>
            Meter.Await<MeterResponseBase>(done => call(r => done(r)));

        public static string Json(object o) => JsonConvert.SerializeObject(o);

        /// <summary>
        /// Cloning by JSON round trip gives a copy detached from later changes to o; it carries
        /// only what Json.NET serializes.
        /// </summary>
        public static T Clone<T>(T o) => JsonConvert.DeserializeObject<T>(Json(o));

        /// <summary>
        /// Shared counter behind Number; it is never reset.
        /// </summary>
        private static int next;

        /// <summary>Gives every settable number in the object graph a new small whole value (exact in any numeric type).</summary>
        public static void Fill(object o, params string[] keep)
        {
            // Null stops the recursion, and strings are left unchanged.
            if (o == null || o is string) return;
            if (o is IList list)
            {
                for (var i = 0; i < list.Count; i++)
                {
                    // Primitive elements are replaced in place, and other elements are filled
                    // recursively. The keep names are not passed down, here or for nested
                    // properties, so they only exclude properties of the object passed in.
                    if (list[i] != null && list[i].GetType().IsPrimitive) list[i] = Number(list[i].GetType());
                    else Fill(list[i]);
                }
                return;
            }
            // Indexers are excluded because GetValue without index arguments cannot read them;
            // properties named in keep are skipped together with everything below them.
            foreach (var p in o.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0 && !keep.Contains(p.Name)))
            {
                var t = p.PropertyType;
                // bool and char are left alone, and read-only primitives are skipped;
                // non-primitive, non-enum, non-string values are descended into.
                if (t.IsPrimitive && t != typeof(bool) && t != typeof(char) && p.GetSetMethod() != null) p.SetValue(o, Number(t));
                else if (!t.IsPrimitive && !t.IsEnum && t != typeof(string)) Fill(p.GetValue(o));
            }
        }

        /// <summary>
        /// Precedence gives (++next % 100) + 1: next 1 gives 2, next 99 gives 100, next 100 gives
        /// 1. Values stay in 1 to 100, which fits byte and sbyte and converts exactly to float and
        /// double.
        /// </summary>
        private static object Number(Type t) => Convert.ChangeType(++next % 100 + 1, t);
    }

    public class MeterDataTests
    {
        [Fact]
        public void ConnectAndAcquireMeterData_ReadsTheMeterIntoConfigurationAndFunctions_WithProgress()
        {
            MeterOps.Connected();
            // Two extended points are written first, so the load has a non-empty extended table to
            // return; the JSON comparison then checks them field for field.
            var points = new List<Table3ExPointDTO> { new Table3ExPointDTO { Idx = 0, Re = 500, Kfactor = 1.5, KtbFactor = 2 }, new Table3ExPointDTO { Idx = 1, Re = 9000, Kfactor = 0.75, KtbFactor = 3 } };
            MeterOps.Run(new SetTable3ExtendedOperation(new Table3ExParametersDTO { Size = 2 }, points));
            var progress = new List<MeterCommandType>();
            try
            {
                var (status, configuration, functions) = MeterOps.Load(progress);

                Assert.Equal(ResponseStatus.Success, status);
                Assert.Equal("0000000000012345", configuration.DeviceIdDTO.FirstMeterId);
                Assert.Equal(17, (int)configuration.FWSoftwareVersionDTO.DeviceVersionDTO.Minor);
                Assert.Equal(MeterOps.Json(points), MeterOps.Json(configuration.Table3ExtdendPointDTOLst));
                // With the extended table set, the test expects the plain Table3 list to come back
                // null.
                Assert.Null(configuration.Table3PointDTOLst);
                Assert.Equal(2, (int)functions.MeterEventTypeDTO.EventType);
                Assert.NotNull(functions.SleepModeCfgDTO);
                Assert.Null(functions.LCDTypeDTO);
                // Progress must begin with MeterIDInfo and end with SleepModeConfig, while the
                // Contains checks only need the other two commands somewhere in the list.
                Assert.Equal(MeterCommandType.MeterIDInfo, progress.First());
                Assert.Equal(MeterCommandType.SleepModeConfig, progress.Last());
                Assert.Contains(MeterCommandType.Table3ExtendedParams, progress);
                Assert.Contains(MeterCommandType.AsicHighLowSetup, progress);
            }
            finally
            {
                // Size 0 with an empty list empties the extended table again even when an
                // assertion failed.
                MeterOps.Run(new SetTable3ExtendedOperation(new Table3ExParametersDTO { Size = 0 }, new List<Table3ExPointDTO>()));
            }
        }

        /// <summary>Groups the load reads but SetMeterData does not write (or that change which groups are read).</summary>
        private static readonly string[] NotWritten =
        {
            nameof(ConfigurationDTO.RTCDateTimeDTO), nameof(ConfigurationDTO.FWSoftwareVersionDTO), nameof(ConfigurationDTO.AsicVersionDTO),
            nameof(ConfigurationDTO.Table3ParametersDTO), nameof(ConfigurationDTO.Table3PointDTOLst), nameof(ConfigurationDTO.Table3ExParametersDTO),
            nameof(ConfigurationDTO.Table3ExtdendPointDTOLst), nameof(ConfigurationDTO.CommunicationModeDTO), nameof(ConfigurationDTO.LoraInfoDTO),
            nameof(ConfigurationDTO.LoraTimeStampDTO), nameof(ConfigurationDTO.LoraOMSParamsDTO)
        };

        [Theory]
        [InlineData(4, 17, 0)]
        [InlineData(5, 1, 58)]
        [InlineData(6, 0, 0)]
        public void SetMeterData_WritesTheWholeConfigurationOfEachMeterFamily_AndItReadsBack(byte major, byte minor, byte revision)
        {
            // Major 4 runs on the firmware already present; other rows first flash the matching
            // hex file through FirmwareUpdateTests.
            if (major != 4) Assert.Equal(ResponseStatus.Success, FirmwareUpdateTests.Update(FirmwareUpdateTests.HexFile(major, minor, revision)).Operation.OperationStatus);
            var (status, configuration, functions) = MeterOps.Load();
            // The clones are taken before Fill mutates the loaded objects in place, so the finally
            // block still has the values as read.
            var original = (MeterOps.Clone(configuration), MeterOps.Clone(functions));
            try
            {
                Assert.Equal(ResponseStatus.Success, status);
                // NotWritten is passed as keep, so those groups keep their loaded values and the
                // read-back comparison can match them.
                MeterOps.Fill(configuration, NotWritten);
                // Only these function groups are filled; the LCD type group joins only for major
                // 5, and the null entry used otherwise makes Fill return at once.
                foreach (var written in new object[] { functions.SimulationParametersDTO, functions.MeterEventTypeDTO, functions.HolidayDTO,
                    functions.TemperatureConfigDTO, functions.SleepModeCfgDTO, major == 5 ? functions.LCDTypeDTO : null })
                {
                    MeterOps.Fill(written);
                }
                // Makes sure Fill actually changed something, otherwise the read-back comparison
                // would pass with nothing written.
                Assert.NotEqual(MeterOps.Json(original), MeterOps.Json((configuration, functions)));

                Assert.Equal(ResponseStatus.Success, MeterOps.Save(configuration, functions));

                var readBack = MeterOps.Load();
                Assert.Equal(MeterOps.Json((configuration, functions)), MeterOps.Json((readBack.Configuration, readBack.Functions)));
            }
            finally
            {
                // The original values are saved before the firmware is flashed back to 4.17.0, so
                // they are written under the firmware they were loaded from.
                Assert.Equal(ResponseStatus.Success, MeterOps.Save(original.Item1, original.Item2));
                if (major != 4) Assert.Equal(ResponseStatus.Success, FirmwareUpdateTests.Update(FirmwareUpdateTests.HexFile(4, 17, 0)).Operation.OperationStatus);
            }
        }
    }
}
