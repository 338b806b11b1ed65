using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Threading;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Tests.Communication;
using Octave.UI.IOC;
using Octave.UI.OctaveService;
using Octave.UI.Properties;
using Octave.Tests.WaterMeter;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.Users;
using Xunit;

namespace Octave.Tests.UI
{
    /// <summary>
    /// Joins 009 as App.OnStartup does (DispatcherHelper, then IOCContainer.Initialize: its own kernel over the
    /// process-wide device stand-in) and runs the view models on a UI thread of their own.
    /// </summary>
    internal static class Ui
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "octave-ui-tests");
        private static readonly UiScheduler Scheduler = new UiScheduler();

        static Ui()
        {
            // Mono has no PresentationCore, and its ApplicationSettingsBase reads the type of every setting when
            // Settings is made: the four graph colours are System.Windows.Media.Color. An empty type of that name
            // answers the lookup; the colour settings are never read, so no WPF code runs.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                if (!args.Name.StartsWith("PresentationCore,")) return null;
                var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PresentationCore"), AssemblyBuilderAccess.Run);
                assembly.DefineDynamicModule("PresentationCore").DefineType("System.Windows.Media.Color",
                    TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.SequentialLayout, typeof(ValueType)).CreateType();
                return assembly;
            };
            // Mono's settings provider writes the settings a process never read back empty: start from the defaults.
            var data = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            foreach (var company in Directory.Exists(data) ? Directory.GetDirectories(data) : new string[0])
                foreach (var product in Directory.GetDirectories(company, "Octave.Tests_*"))
                    File.Delete(Path.Combine(product, "user.config"));
            if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
            Directory.CreateDirectory(Folder);
            Settings.Default.ComPort = 3;
            Settings.Default.ConfigurationFileFolder = Folder;
            Settings.Default.RecordingOutputFolderPath = Folder;
            Run(DispatcherHelper.Initialize);
            IOCContainer.Initialize();
        }

        public static T Get<T>() => IOCContainer.Get<T>();

        /// <summary>The program's settings, made only after the lookup above is in place.</summary>
        public static Settings Settings => Settings.Default;

        public static MeterServiceManager Manager => Get<MeterServiceManager>();

        /// <summary>Connects and reads the whole meter into the program's model, as after the login.</summary>
        public static IWaterMeter Connect()
        {
            var status = Meter.Await<ResponseStatus>(done => Run(() => Manager.ConnectAndAcquireMeterData(new User("tester", "distrib1"), (t, s, m) => done(s), false)));
            Assert.Equal(ResponseStatus.Success, status);
            return Manager.GetCurrentWaterMeter();
        }

        /// <summary>Runs a job from the meter the tests' service read, then leaves it disconnected with the settings it had.</summary>
        public static void KeepingMeterSettings(Action job)
        {
            MeterSession.Connect();
            var (configuration, functions) = (MeterSession.LastConfiguration, MeterSession.LastFunctions);
            try
            {
                job();
            }
            finally
            {
                Disconnect();
                var meter = MeterSession.Connect();
                meter.UpdateMeterConfiguration(configuration, functions);
                MeterSession.Save(meter);
                MeterSession.Disconnect();
            }
        }

        /// <summary>Leaves the meter disconnected, by the tests' service (Meter) and by the program's.</summary>
        public static void Disconnect()
        {
            MeterSession.Disconnect();
            if (Manager.GetCurrentMeterCommService().IsConnected())
                Meter.Await<ResponseStatus>(done => Run(() => Manager.Disconnect(s => done(s), false)));
        }

        /// <summary>
        /// Runs on the UI thread and waits for it. Device calls started there queue behind it on the same thread
        /// (Task.Factory.StartNew takes the current scheduler), so their completions reach the view models on the
        /// UI thread, as WPF's dispatcher brings them. (Mono's Dispatcher lacks the BeginInvoke MvvmLight calls.)
        /// </summary>
        public static T Run<T>(Func<T> action) => Task.Factory.StartNew(action, CancellationToken.None, TaskCreationOptions.None, Scheduler).Result;

        public static void Run(Action action) => Run(() => { action(); return 0; });

        /// <summary>Waits until the UI thread has nothing left queued (device calls and what their completions start).</summary>
        public static void Settle()
        {
            do Run(() => { }); while (Scheduler.Pending > 0);
        }

        private sealed class UiScheduler : TaskScheduler
        {
            private readonly BlockingCollection<Task> m_queue = new BlockingCollection<Task>();

            public UiScheduler() =>
                new Thread(() => { foreach (var task in m_queue.GetConsumingEnumerable()) TryExecuteTask(task); }) { IsBackground = true, Name = "UI" }.Start();

            public int Pending => m_queue.Count;
            protected override void QueueTask(Task task) => m_queue.Add(task);
            protected override bool TryExecuteTaskInline(Task task, bool queued) => false;
            protected override IEnumerable<Task> GetScheduledTasks() => m_queue.ToArray();
        }
    }
}
