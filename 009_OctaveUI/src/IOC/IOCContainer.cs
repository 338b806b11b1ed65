using System;
using Ninject;
using Ninject.Syntax;

namespace Octave.UI.IOC
{
    /// <summary>
    /// The IOC container of the application
    /// </summary>
    public static class IOCContainer
    {
        /// <summary>
        /// Gets the Ninject kernel
        /// </summary>
        private static IKernel m_kernel;
        /// <summary>
        /// Makes Initialize idempotent, so later calls keep the existing kernel. This flag is not
        /// thread-safe.
        /// </summary>
        private static bool m_initialized = false;

        /// <summary>
        /// Initializes the IOC container
        /// </summary>
        public static void Initialize()
        {
            if (m_initialized)
            {
                return;
            }

            InitializeNinject();

            m_initialized = true;
        }

        /// <summary>
        /// Gets an instance of the specified type from the container
        /// </summary>
        /// <typeparam name="T">Type of instance</typeparam>
        /// <returns>Instance of the specified type</returns>
        public static T Get<T>()
        {
            // Get throws if Initialize has not run, because m_kernel is still null.
            return m_kernel.Get<T>();
        }

        /// <summary>
        /// Gets an instance of the specified named type from the container
        /// </summary>
        /// <typeparam name="T">Type of instance</typeparam>
        /// <param name="pBindingName">Binding name of the instance</param>
        /// <returns>Instance of the specified type</returns>
        public static T Get<T>(string pBindingName)
        {
            return m_kernel.Get<T>(pBindingName);
        }

        #region Initialization

        /// <summary>
        /// Initalizes the Ninjet modules
        /// </summary>
        private static void InitializeNinject()
        {
            // Loads the communication, UI and water meter modules into one kernel, so bindings
            // from all three are resolved together.
            m_kernel = new StandardKernel(new Communication.IOC.CommunicationModule(), new UIModule(), new WaterMeter.IOC.WaterMeterModule());
            // Allows Ninject to inject into non-public members.
            m_kernel.Settings.InjectNonPublic = true;
        }

        #endregion
    }
}
