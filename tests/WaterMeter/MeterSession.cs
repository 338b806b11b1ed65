using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Ninject;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.Service.DataObjects;
using Octave.Communication.Service.Operations;
using Octave.Tests.Communication;
using Octave.WaterMeter.FirmWare;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.Recording;
using Octave.WaterMeter.ZeroFlowCalibration;

namespace Octave.Tests.WaterMeter
{
    /// <summary>
    /// The steps 009's MeterServiceManager takes with the kernel's meter model: connect and load the model
    /// (routing meter events as it does), write the model back, sign in, disconnect; and firmware images.
    /// </summary>
    internal static class MeterSession
    {
        public static IWaterMeter Model => Meter.Kernel.Get<IWaterMeter>();
        public static ConfigurationDTO LastConfiguration { get; private set; }
        public static FunctionsDTO LastFunctions { get; private set; }

        /// <summary>
        /// Connects (a new session unless signed in just before) and loads the model. With octave set, a meter
        /// left on another firmware by an earlier test is first updated back to 4.17.0.
        /// </summary>
        public static IWaterMeter Connect(Action<EventBase> onEvent = null, bool routeCalibration = true, bool octave = true, bool fresh = true)
        {
            if (fresh) Disconnect();
            var (status, configuration, functions) = First<(ResponseStatus, ConfigurationDTO, FunctionsDTO)>(done =>
                Meter.Service.ConnectAndAcquireMeterData(Meter.Connection, _ => { }, (t, s, c, f) => done((s, c, f)), e =>
                {
                    if (routeCalibration && e is CalibrationCalculationEvent calculation) Meter.Kernel.Get<ZeroFlowCalibrationManager>().ReceivedCalibrationEvent(calculation);
                    if (e.EventObjectType == EventObjectType.EndLimitRec) Meter.Kernel.Get<RecordingManager>().RecordingCompleted();
                    onEvent?.Invoke(e);
                }));
            if (status != ResponseStatus.Success) throw new InvalidOperationException("Connect failed: " + status);
            LastConfiguration = configuration;
            LastFunctions = functions;
            Model.UpdateMeterConfiguration(configuration, functions);
            if (octave && Model.FWSoftwareVersion.Device.ToString() != "4.17.0")
            {
                UpdateFirmware(FirmwareFile(4, 17, 0));
                return Connect(onEvent, routeCalibration, false);
            }
            return Model;
        }

        /// <summary>Writes the whole model to the meter, as MeterServiceManager.SetMeterData.</summary>
        public static ResponseStatus Save(IWaterMeter meter)
        {
            meter.GetMeterConfiguration(out var configuration, out var functions);
            return First<ResponseStatus>(done => Meter.Service.SetMeterData(configuration, functions, _ => { }, (t, s) => done(s)));
        }

        /// <summary>Runs an 008 operation on the connected meter and returns its status.</summary>
        public static ResponseStatus Run(OperationBase operation) =>
            First<ResponseStatus>(done => Meter.Service.ExecuteOperationAsync(operation, o => done(o.OperationStatus)));

        public static void Disconnect()
        {
            if (Meter.Service.IsConnected()) First<ResponseStatus>(done => Meter.Service.Disconnect((t, s) => done(s)));
        }

        /// <summary>Signs in with the stand-in's password of a level and stays connected.</summary>
        public static void SignIn(int level)
        {
            Disconnect();
            var password = new[] { "user0", "distrib1", "admin2", "super3" }[level];
            First<ResponseStatus>(done => Meter.Service.AuthenticateUser(new List<string> { password }, Meter.Connection, (t, s, p) => done(s), false));
        }

        /// <summary>Waits for the first report of a completion delegate; later reports (timers) are ignored.</summary>
        public static T First<T>(Action<Action<T>> call, int timeoutMs = 30000)
        {
            var done = new TaskCompletionSource<T>();
            call(result => done.TrySetResult(result));
            if (!done.Task.Wait(timeoutMs)) throw new TimeoutException("The operation did not complete");
            return done.Task.Result;
        }

        public static string TempFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "octave-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>An Intel-HEX image: the 16-byte header carries the version, then dataBytes of data.</summary>
        public static string FirmwareFile(byte major, byte minor, byte revision, int dataBytes = 200)
        {
            var image = new byte[16 + dataBytes];
            BitConverter.GetBytes((uint)image.Length).CopyTo(image, 4);
            image[8] = major; image[9] = minor; image[10] = revision;
            var lines = new List<string>();
            for (var offset = 0; offset < image.Length; offset += 16)
            {
                var record = new List<byte> { (byte)Math.Min(16, image.Length - offset), (byte)(offset >> 8), (byte)offset, 0 };
                for (var i = offset; i < offset + record[0]; i++) record.Add(image[i]);
                byte sum = 0;
                record.ForEach(b => sum += b);
                record.Add((byte)-sum);
                lines.Add(":" + BitConverter.ToString(record.ToArray()).Replace("-", ""));
            }
            lines.Add(":00000001FF");
            var path = Path.Combine(TempFolder(), "image.hex");
            File.WriteAllLines(path, lines);
            return path;
        }

        /// <summary>Updates the firmware through FirmWareUpdateManager as the program creates it (connected first).</summary>
        public static bool UpdateFirmware(string path, List<string> progress = null)
        {
            var manager = Meter.Kernel.Get<FirmWareUpdateManager>();
            manager.Path = path;
            return First<bool>(done => manager.UpdateFirmWare(p => progress?.Add(p), ok => done(ok)));
        }
    }
}
