/*
 * Public entry point that turns user registrations, command executions and login attempts into
 * JSON log files and triggers their upload. The constructor registers the device first, then the
 * application with that device id, and keeps both values to stamp every later record. Each logging
 * method checks its arguments, then wraps or formats the record. It writes the result through the
 * log writer and asks the uploader to send every pending log file with the caller's token. Dispose
 * hands off to the uploader.
 */
using System;
using System.Collections.Generic;
using ZendeBex.CommonTools;
using ZendeBex.DataCollector.Models;
using ZendeBex.ILog;

namespace ZendeBex.DataCollector
{
    public class DataCollector : IDataCollector
    {
        private readonly ILogger _logger;
        private readonly ILogWriter _writer;
        private readonly IFormatter _formatter;
        private readonly ILogUploader _uploader;
        private readonly IUserRegistrar _userRegistrar;
        private readonly Guid _deviceId;
        private readonly string _applicationName;

        /// <summary>
        /// Registration runs here, so building a DataCollector touches the file system. The device
        /// must be registered before the application, because the application registration carries
        /// the device id.
        /// </summary>
        public DataCollector(IApplicationRegistrar applicationRegistrar, IDeviceRegistrar deviceRegistrar, IUserRegistrar userRegistrar, ILogWriter logWriter, IFormatter formatter, ILogUploader logUploader, ILoggerFactory loggerFactory)
        {
            _logger = loggerFactory?.GetLogger(nameof(DataCollector));
            ArgumentHelper.ThrowArgumentException(new Dictionary<string, object>
            {
                {nameof(applicationRegistrar), applicationRegistrar},
                {nameof(deviceRegistrar), deviceRegistrar},
                {nameof(userRegistrar), userRegistrar},
                {nameof(logWriter), logWriter},
                {nameof(formatter), formatter},
                {nameof(logUploader), logUploader},
                {nameof(loggerFactory), loggerFactory},

            }, _logger);

            _writer = logWriter;
            _formatter = formatter;
            _uploader = logUploader;
            _userRegistrar = userRegistrar;
            _deviceId = deviceRegistrar.RegisterDevice();
            _applicationName = applicationRegistrar.RegisterApplication(_deviceId);
        }

        public void RegisterUser(UserRegistration userRegistration, string token)
        {
            ArgumentHelper.ThrowArgumentException(new Dictionary<string, object>
            {
                {nameof(userRegistration), userRegistration},
                {nameof(token), token}

            });
            // The user is formatted before the registration check, so a formatting failure
            // surfaces even for a user who is already registered.
            string user = _formatter.FormatUserRegistration(userRegistration);

            // An already registered user causes nothing to be written, uploaded or logged.
            if (_userRegistrar.IsUserRegistered(userRegistration, _applicationName))
            {
                return;
            }

            _userRegistrar.RegisterUser(userRegistration, _applicationName, user);

            _writer.Write(user);
            _uploader.UploadLogs(token);
            _logger.Info("User registration was completed", nameof(RegisterUser));
        }

        public void LogCommandExecution(CommandExecution commandExecution, string token)
        {
            ArgumentHelper.ThrowArgumentException(new Dictionary<string, object>
            {
                {nameof(commandExecution), commandExecution},
                {nameof(token), token}

            });

            // The command record is wrapped with the device id and application name fixed in the
            // constructor before it is formatted.
            CommandExecutionForSending commandExecutionForSending = new CommandExecutionForSending(commandExecution, _deviceId, _applicationName);

            string commandExecutionLog = _formatter.FormatCommandExecution(commandExecutionForSending);
            _writer.Write(commandExecutionLog);
            // Uploads every log file currently in the folder, not only the one just written.
            // Records left behind by earlier failed uploads therefore go out with this call too.
            _uploader.UploadLogs(token);
            _logger.Info("Command execution was logged", nameof(LogCommandExecution));
        }

        public void LogLoginAttempt(LoginAttempt loginAttempt, string token)
        {
            ArgumentHelper.ThrowArgumentException(new Dictionary<string, object>
            {
                {nameof(loginAttempt), loginAttempt},
                {nameof(token), token}
            });

            LoginAttemptForSending loginAttemptForSending = new LoginAttemptForSending(loginAttempt, _deviceId, _applicationName);
            _writer.Write(_formatter.FormatLoginAttempt(loginAttemptForSending));
            _uploader.UploadLogs(token);
            _logger.Info("login attempt was logged", nameof(LogLoginAttempt));
        }

        /// <summary>
        /// Delegates to the uploader, which waits up to its configured timeout for the upload tasks
        /// it still tracks.
        /// </summary>
        public void Dispose()
        {
            _uploader.Dispose();
        }
    }
}
