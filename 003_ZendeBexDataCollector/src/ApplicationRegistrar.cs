/*
 * Records, once per entry assembly, that the running application has been registered.
 * RegisterApplication looks for a marker file named after the entry assembly in
 * Constants.COMMON_PATH. If the file is absent, it creates it, builds an ApplicationRegistration
 * from the device id and environment values, and serializes it through the formatter. The JSON is
 * then written both into the marker file and through the log writer, where it joins the other log
 * files waiting for upload. In both cases the entry assembly name is returned, and it becomes the
 * application name stamped on later records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ZendeBex.CommonTools;
using ZendeBex.DataCollector.Helpers;
using ZendeBex.DataCollector.Models;
using ZendeBex.ILog;

namespace ZendeBex.DataCollector
{
    internal class ApplicationRegistrar : IApplicationRegistrar
    {
        private readonly IFormatter _formatter;
        private readonly ILogger _logger;
        private readonly ILogWriter _logWriter;
        
        /// <summary>
        /// The logger is fetched first so it can be handed to the argument check; the
        /// null-conditional keeps a null factory from throwing before that check runs.
        /// </summary>
        internal ApplicationRegistrar(IFormatter formatter, ILogWriter logWriter, ILoggerFactory loggerFactory)
        {
            _logger = loggerFactory?.GetLogger(nameof(ApplicationRegistrar));
            ArgumentHelper.ThrowArgumentException(new Dictionary<string, object>
            {
                {nameof(formatter), formatter},
                {nameof(logWriter), logWriter},
                {nameof(loggerFactory), loggerFactory},

            }, _logger);
            _formatter = formatter;
            _logWriter = logWriter;
        }
        public string RegisterApplication(Guid deviceId)
        {
            string entryAssemblyName = Assembly.GetEntryAssembly()?.GetName().Name;
            // Only the marker file's existence decides registration, whatever its content.
            // Example: an entry assembly named Foo is checked against FooRegistration.json in the
            // common folder.
            if (CheckIfApplicationRegistered(entryAssemblyName))
            {
                return entryAssemblyName;
            }

            string applicationFilePath = CreateApplicationRegistrationFile(entryAssemblyName);
            ApplicationRegistration applicationRegistration = GetApplicationRegistration(entryAssemblyName, deviceId);
            string application = _formatter.FormatApplicationRegistration(applicationRegistration);

            // The log writer gets its own copy in a new log file, so the registration is picked up
            // by the next upload along with the other records.
            WriteToApplicationRegistrationFile(applicationFilePath, application);
            _logWriter.Write(application);
            return entryAssemblyName;
        }

        private async void WriteToApplicationRegistrationFile(string filePath, string content)
        {
            try
            {
                using (StreamWriter outputFile = new StreamWriter(filePath))
                {
                    await outputFile.WriteAsync(content);
                }
            }
            catch (Exception e)
            {
                _logger.Error($"failed to create and write to file in path:{filePath}, error {e.Message}", nameof(WriteToApplicationRegistrationFile));
            }
        }


        private bool CheckIfApplicationRegistered(string applicationName)
        {
            try
            {
                if (Directory.Exists(Constants.COMMON_PATH) &&
                    File.Exists(Path.Combine(Constants.COMMON_PATH, $"{applicationName}Registration.json")))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                _logger.Error($"failed to check if file created, error {e.Message}", nameof(CheckIfApplicationRegistered));
            }

            return false;
        }

        /// <summary>
        /// Fills the positional constructor arguments from the current process: local time, user
        /// and machine name, OS platform and version string, processor count, the local time zone's
        /// standard name, and a fresh GUID string. It also passes the given device id and assembly
        /// name; every other argument is null.
        /// </summary>
        private ApplicationRegistration GetApplicationRegistration(string assemblyName, Guid deviceId)
        {
            string apiVersion = null;

            return new ApplicationRegistration(deviceId, assemblyName, Environment.UserName, Guid.NewGuid().ToString(),
                DateTime.Now, Environment.MachineName, null, Environment.OSVersion.Platform.ToString(),
                Environment.OSVersion.VersionString, apiVersion, null, null, null, null, null,
                Environment.ProcessorCount.ToString(), null, null, TimeZoneInfo.Local.StandardName, null);
        }

        /// <summary>
        /// Creates the folder if needed and then an empty file, disposing the handle at once so the
        /// later StreamWriter can open the same path. On any failure it logs and returns null.
        /// </summary>
        private string CreateApplicationRegistrationFile(string applicationName)
        {
            try
            {
                if (!Directory.Exists(Constants.COMMON_PATH))
                {
                    Directory.CreateDirectory(Constants.COMMON_PATH);
                }

                var path = Path.Combine(Constants.COMMON_PATH, $"{applicationName}Registration.json");
                File.Create(path).Dispose();
                return path;
            }
            catch (Exception e)
            {
                _logger.Error($"failed to create a file, error {e.Message}", nameof(CreateApplicationRegistrationFile));
            }

            return null;
        }
    }
}
