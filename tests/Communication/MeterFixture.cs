using System;
using System.Configuration;
using System.Threading.Tasks;
using Ninject;
using Octave.Communication.Configuration;
using Octave.Communication.IOC;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.Service;
using Octave.Communication.Service.DataObjects;
using Octave.WaterMeter.IOC;
using Octave.Tests.ZendeBex;

namespace Octave.Tests.Communication
{
    /// <summary>
    /// Joins the classes as the program does (IOCContainer: CommunicationModule and WaterMeterModule,
    /// InjectNonPublic) over the device stand-in, with the program's configuration pointing the data
    /// collector at a loopback listener (tests/App.config). One kernel for the whole test process, as in the program.
    /// </summary>
    internal static class Meter
    {
        public static readonly LoopbackHttpServer Collector;
        public static readonly IKernel Kernel;

        static Meter()
        {
            Collector = new LoopbackHttpServer(ConfigurationManager.AppSettings["DataCollectorEndPoint"]);
            Kernel = new StandardKernel(new CommunicationModule(), new WaterMeterModule());
            Kernel.Settings.InjectNonPublic = true;
        }

        public static IMeterCommService Service => Kernel.Get<IMeterCommService>();

        public static ConnectionConfiguration Connection => ConnectionConfiguration.COMPortConnectionConfiguration(3);

        /// <summary>Runs a call that reports through a completion delegate and waits for its result.</summary>
        public static T Await<T>(Action<Action<T>> call, int timeoutMs = 30000)
        {
            var done = new TaskCompletionSource<T>();
            call(done.SetResult);
            if (!done.Task.Wait(timeoutMs))
            {
                throw new TimeoutException("The operation did not complete");
            }
            return done.Task.Result;
        }

        /// <summary>Signs in at the given level's default stand-in password and reads the whole meter.</summary>
        public static (ConfigurationDTO Configuration, FunctionsDTO Functions) Connect()
        {
            var result = Await<(ResponseStatus, ConfigurationDTO, FunctionsDTO)>(done =>
                Service.ConnectAndAcquireMeterData(Connection, _ => { }, (type, status, configuration, functions) => done((status, configuration, functions)), null));
            if (result.Item1 != ResponseStatus.Success)
            {
                throw new InvalidOperationException("Connect failed: " + result.Item1);
            }
            return (result.Item2, result.Item3);
        }
    }
}
