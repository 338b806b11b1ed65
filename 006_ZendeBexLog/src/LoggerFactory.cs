using ZendeBex.ILog;

namespace ZendeBex.Log
{
    /// <summary>
    /// The reason for using a class factory instead of a static method is that 
    /// we want to inherit and override it's functionality.
    /// </summary>
    public class LoggerFactory : ILoggerFactory
    {
        [System.Obsolete("Use LoggerFactory object instead of static creation.")]
        public static ILogger GetLogger(string name)
        {
            ConfigureLog4Net();
            var logger = log4net.LogManager.GetLogger(name);
            return new Logger(logger);
        }
        /// <summary>
        /// Explicit implementation, so calls through the interface reach the instance method with
        /// no repository rather than the obsolete static one.
        /// </summary>
        ILogger ILoggerFactory.GetLogger(string name) //delegates to the "new" signature
        {
            return GetLogger(name, null);
        }
        /// <summary>
        /// Configures Log4Net and returns a logger with the given name, taken from the given repository when one is set.
        /// </summary>
        public ILogger GetLogger(string name, string repository)
        {
            // Runs the XML configuration on every request, so each new logger reloads the
            // configuration.
            ConfigureLog4Net();
            // A null or empty repository falls back to the default repository.
            if (!string.IsNullOrEmpty(repository))
            {
                return new Logger(log4net.LogManager.GetLogger(repository, name));
            }
            return new Logger(log4net.LogManager.GetLogger(name));
        }

        private static void ConfigureLog4Net()
        {
            log4net.Config.XmlConfigurator.Configure();
        }


        [System.Obsolete("Use GetLogger(name) or GetLogger(name,repository) instead.")]
        protected ILogger GetLogger(log4net.ILog log4NetLogger)
        {
            ConfigureLog4Net();
            return new Logger(log4NetLogger);
        }
    }
}
