using System;
using System.Configuration;
using System.Threading.Tasks;
using Ninject;
using Octave.Communication.Configuration;
using Octave.Communication.IOC;
using Octave.Communication.Service;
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
    }
}
