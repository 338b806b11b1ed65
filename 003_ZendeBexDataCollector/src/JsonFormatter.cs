/*
 * Serializes each record type to a JSON string using Newtonsoft.Json default settings. All four
 * methods share one pattern: serialize, and on failure log the message under the method's name and
 * rethrow the original exception. Callers such as DataCollector and ApplicationRegistrar therefore
 * see the failure and write nothing. The output follows the serialized shape of each model object,
 * so changing a model changes the JSON that is sent.
 */
using System;
using System.Collections.Generic;
using ZendeBex.CommonTools;
using ZendeBex.DataCollector.Models;
using ZendeBex.ILog;
using Newtonsoft.Json;

namespace ZendeBex.DataCollector
{
    public class JsonFormatter : IFormatter
    {
        private readonly ILogger _logger;
        public JsonFormatter(ILoggerFactory loggerFactory)
        {
            _logger = loggerFactory?.GetLogger(nameof(JsonFormatter));
            ArgumentHelper.ThrowArgumentException(new Dictionary<string, object>
            {
                {nameof(loggerFactory), loggerFactory},
            }, _logger);
        }

        /// <summary>
        /// A null argument serializes to the text null rather than throwing.
        /// </summary>
        public string FormatUserRegistration(UserRegistration userRegistration)
        {
            try
            {
                return JsonConvert.SerializeObject(userRegistration);
            }
            catch (Exception e)
            {
                _logger.Error($"Format user registration failed. error message: {e.Message}", nameof(FormatUserRegistration));
                throw;
            }
        }

        public string FormatApplicationRegistration(ApplicationRegistration applicationRegistration)
        {
            try
            {
                return JsonConvert.SerializeObject(applicationRegistration);
            }
            catch (Exception e)
            {
                _logger.Error($"Format application registration failed. error message: {e.Message}", nameof(FormatApplicationRegistration));
                throw;
            }
        }

        public string FormatCommandExecution(CommandExecutionForSending commandExecutionForSending)
        {
            try
            {
                return JsonConvert.SerializeObject(commandExecutionForSending);
            }
            catch (Exception e)
            {
                _logger.Error($"Format command execution failed. error message: {e.Message}", nameof(FormatCommandExecution));
                throw;
            }
        }

        public string FormatLoginAttempt(LoginAttemptForSending loginAttemptForSending)
        {
            try
            {
                return JsonConvert.SerializeObject(loginAttemptForSending);
            }
            catch (Exception e)
            {
                _logger.Error($"Format login attempt failed. error message: {e.Message}", nameof(FormatLoginAttempt));
                throw;
            }
        }
    }
}
