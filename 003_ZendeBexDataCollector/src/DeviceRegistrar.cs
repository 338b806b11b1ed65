/*
 * Gives the machine a persistent device id, kept in DataCollectorRegistration.json under
 * Constants.COMMON_PATH. RegisterDevice reads the id from that file when it exists; otherwise it
 * generates a new GUID, writes it as JSON and keeps it. Any file or parsing error is logged and
 * swallowed, and an empty or unreadable file leaves the id at its default value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using ZendeBex.CommonTools;
using ZendeBex.DataCollector.Helpers;
using ZendeBex.DataCollector.Models;
using ZendeBex.ILog;
using Newtonsoft.Json;

namespace ZendeBex.DataCollector
{
    internal class DeviceRegistrar : IDeviceRegistrar
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Set by CreateDeviceId or ReadDeviceId. RegisterDevice returns whatever this holds after
        /// the attempt, including the default value when neither path sets it.
        /// </summary>
        private Guid _deviceId;

        internal DeviceRegistrar(ILoggerFactory loggerFactory)
        {
            _logger = loggerFactory?.GetLogger(nameof(DeviceRegistrar));
            ArgumentHelper.ThrowArgumentException(new Dictionary<string, object>
            {
                { nameof(loggerFactory), loggerFactory },
            }, _logger);
        }

        public Guid RegisterDevice()
        {
            SetDeviceId();
            return _deviceId;
        }

        private void SetDeviceId()
        {
            try
            {
                if (!Directory.Exists(Constants.COMMON_PATH))
                {
                    Directory.CreateDirectory(Constants.COMMON_PATH);
                }

                var file = Path.Combine(Constants.COMMON_PATH, "DataCollectorRegistration.json");
                if (File.Exists(file))
                {
                    ReadDeviceId(file);
                }
                else
                {
                    CreateDeviceId(file);
                }
            }
            catch (Exception e)
            {
                _logger.Error($"failed to create a file, error {e.Message}", nameof(SetDeviceId));
            }
        }

        /// <summary>
        /// Serializes the whole registration object. GetBytes writes no byte order mark, so the
        /// file holds only the UTF-8 JSON.
        /// </summary>
        private void CreateDeviceId(string file)
        {
            using (var fs = File.Create(file))
            {
                DataCollectorRegistration dataCollectorRegistration = new DataCollectorRegistration
                {
                    DeviceId = Guid.NewGuid()
                };
                var registrationJson = JsonConvert.SerializeObject(dataCollectorRegistration);
                var info = new System.Text.UTF8Encoding(true).GetBytes(registrationJson);
                fs.Write(info, 0, info.Length);
                _deviceId = dataCollectorRegistration.DeviceId;
            }
        }

        /// <summary>
        /// An empty file returns early and is not rewritten, so every later start also keeps the
        /// default id.
        /// </summary>
        private void ReadDeviceId(string file)
        {
            var dataCollectorRegistration = File.ReadAllText(file);
            if (string.IsNullOrEmpty(dataCollectorRegistration))
            {
                return;
            }

            DataCollectorRegistration actual =
                JsonConvert.DeserializeObject<DataCollectorRegistration>(dataCollectorRegistration);
            if (actual != null)
            {
                _deviceId = actual.DeviceId;
            }
        }


    }
}
