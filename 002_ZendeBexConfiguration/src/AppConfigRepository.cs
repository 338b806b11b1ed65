/*
 * Wraps one System.Configuration.Configuration object, opened in the constructor, and serves typed
 * reads and writes from it through IConfigRepository. That object is the web configuration under
 * ASP.NET hosting and an exe configuration otherwise. The Try methods report an absent key as
 * false plus the caller's default. The Tuple-returning readers pair a value with a found flag and
 * log through a passed-in logger or the repository's own, while ReadPrimitiveValue<T>(key) and
 * ReadString throw instead. All reads and writes go through collections taken from that one
 * object, so a value written and saved is seen by later reads on the same instance.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Web.Hosting;
using System.Web.Configuration;
using System.Xml;
using ZendeBex.ILog;

namespace ZendeBex.Configuration
{
    public class AppConfigRepository : IConfigRepository
    {
        /// <summary>
        /// Both collections are live views into _configuration, so changes made through them are
        /// what _configuration.Save() writes to disk.
        /// </summary>
        private readonly ConnectionStringSettingsCollection _connectionStrings;
        private readonly KeyValueConfigurationCollection _settings;
        private readonly System.Configuration.Configuration _configuration;
        private readonly ILogger _logger;

        public AppConfigRepository(ILoggerFactory loggerFactory)
            : this(null, loggerFactory)
        {
        }

        public AppConfigRepository(string assemblyLocation, ILoggerFactory loggerFactory)
        {
            _logger = loggerFactory.GetLogger("AppConfigRepository");
            // Under ASP.NET hosting the argument is passed to OpenWebConfiguration as its path.
            // Otherwise an empty value opens the running executable's config, and a non-empty
            // value opens the config belonging to the executable at that path.
            if (HostingEnvironment.IsHosted)
            {
                _configuration = WebConfigurationManager.OpenWebConfiguration(assemblyLocation);
            }
            else
            {
                _configuration = string.IsNullOrEmpty(assemblyLocation) ?
                    ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None) :
                    ConfigurationManager.OpenExeConfiguration(assemblyLocation);
            }

            _settings = _configuration.AppSettings.Settings;
            _connectionStrings = _configuration.ConnectionStrings.ConnectionStrings;
        }

        /// <summary>
        /// Only an absent key returns false. A present key whose text cannot be parsed throws from
        /// Enum.Parse, XmlConvert or Convert rather than returning the default.
        /// </summary>
        public bool TryGetValue<T>(string key, out T value, T defaultValue = default(T))
        {
            var section = _settings[key];

            if (section == null)
            {
                var message = $"Key '{key}' is missing in configuration.";
                _logger?.Warn(message, "TryGetValue");
                value = defaultValue;
                return false;
            }

            T settingValue;

            if (typeof(T).IsEnum)
                settingValue = (T)Enum.Parse(typeof(T), section.Value);
            else if (typeof(T).Name == "TimeSpan")
            {
                settingValue = (T)Convert.ChangeType(XmlConvert.ToTimeSpan(section.Value), typeof(T));
            }
            else
            {
                // With the invariant culture, "1.5" parses the same way on every locale.
                settingValue = (T)Convert.ChangeType(section.Value, typeof(T), CultureInfo.InvariantCulture);
            }

            value = settingValue;
            return true;
        }

        public bool TryGetConnectionString(string key, out string value, string defaultValue = null)
        {
            var section = _connectionStrings[key];

            if (section == null)
            {
                var message = $"Connection string key '{key}' is missing in configuration.";
                _logger?.Warn(message, "TryGetConnectionString");
                value = defaultValue;
                return false;
            }

            value = section.ConnectionString;
            return true;
        }

        public bool TryGetSection<T>(out T value, T defaultValue = default(T), string key = null) where T : class
        {
            // This will allow the user to get a section from the config file by type name
            key = key ?? typeof(T).Name;
            // GetSection returns null for a section that is not declared in the configuration, and
            // that case gives false and the default.
            var section = _configuration.GetSection(key);

            if (section == null)
            {
                var message = $"Connection string key '{key}' is missing in configuration.";
                _logger?.Warn(message, "TryGetSection");
                value = defaultValue;
                return false;
            }

            value = section as T;
            return true;
        }

        #region Deprecated

        /// <summary>
        /// Same contract as the static AppConfig.ReadConnectionString, but it reads this instance's
        /// collection and tolerates a null logger.
        /// </summary>
        public Tuple<string, bool> ReadConnectionString(string name, ILogger logger, string defaultValue = null)
        {
            Tuple<string, bool> foundValue;
            var value = _connectionStrings[name];
            if (value != null)
            {
                foundValue = new Tuple<string, bool>(value.ConnectionString, true);
            }
            else
            {
                foundValue = new Tuple<string, bool>(defaultValue, false);  //default value for return
                logger?.Warn("Connection string not found for name " + name, "ReadConnectionString");
            }
            return foundValue;
        }

        public Tuple<string, bool> ReadConnectionString(string name, string defaultValue = null)
        {
            return ReadConnectionString(name, _logger, defaultValue);
        }


        public Tuple<TE, bool> ReadEnumValue<TE>(string key, ILogger logger, TE defaultValue = default(TE))
        {
            Tuple<TE, bool> foundValue = new Tuple<TE, bool>(defaultValue, false); //default value for return
            var section = _settings[key];
            if (section == null)
            {
                // A default equal to the enum's zero value counts as no default, so a missing key
                // is logged as a warning rather than at debug level.
                HandleMissingField(key, logger, defaultValue.Equals(default(TE)));
            }
            else
            {
                try
                {
                    foundValue = new Tuple<TE, bool>((TE)Enum.Parse(typeof(TE), section.Value), true);
                }
                catch (Exception ex)
                {
                    logger.Warn(string.Format("Conversion of configuration value {0} to type {1} ", section.Value, typeof(TE)) +
                        string.Format("failed for key {0}: {1}", key, ex),
                        "ReadEnumValue");
                }
            }           
            return foundValue;
        }

        public Tuple<T, bool> ReadPrimitiveValue<T>(string key, ILogger logger, T defaultValue = default(T))
        {
            Tuple<T, bool> foundValue = new Tuple<T, bool>(defaultValue, false); //default value for return
            var section = _settings[key];
            if (section == null)
            {
                // HandleMissingField does nothing for a null logger, so a missing key is silent
                // unless a logger is passed.
                HandleMissingField(key, logger, Equals(defaultValue, default(T)));
            }
            else
            {
                try
                {
                    // There is no enum branch here; enums are read through ReadEnumValue or
                    // TryGetValue.
                    T convertedVal = (T)Convert.ChangeType(section.Value, typeof(T), CultureInfo.InvariantCulture);
                    foundValue = new Tuple<T, bool>(convertedVal, true);
                }
                catch (Exception ex)
                {
                    // With a null logger a conversion failure is silent, but the default with
                    // false is still returned.
                    if (logger != null)
                    {
                        logger.Warn(string.Format("Conversion of configuration value {0} to type {1} ", section.Value, typeof(T)) +
                                    string.Format("failed for key {0}: {1}", key, ex),
                            "ReadPrimitiveValue");
                    }
                }
            }            
            return foundValue;
        }

        /// <summary>
        /// Strict variant: an absent key throws MissingFieldException, and bad text throws an
        /// ArgumentException that wraps the conversion error.
        /// </summary>
        public T ReadPrimitiveValue<T>(string key)
        {
            var section = _settings[key];
            if (section == null)
                throw new MissingFieldException(
                    $"{nameof(AppConfigRepository)}.{nameof(ReadPrimitiveValue)}: Key {key} not found in controlled configuration repository");
            try
            {
                T convertedVal = (T)Convert.ChangeType(section.Value, typeof(T), CultureInfo.InvariantCulture);
                return convertedVal;
            }
            catch (Exception ex)
            {
                throw new ArgumentException(
                    $"{nameof(AppConfigRepository)}.{nameof(ReadPrimitiveValue)}: " +
                    $"Conversion of configuration value {section.Value} to type {typeof(T)} failed for key {key}: {ex.Message}", ex);
            }
        }

        public Tuple<T, bool> ReadPrimitiveValue<T>(string key, T defaultValue)
        {
            return ReadPrimitiveValue(key, _logger, defaultValue);
        }

        public string ReadString(string key)
        {
            // With a null logger nothing is logged. Only an absent key throws, because an empty
            // value is reported as found and comes back as "".
            var foundValue = ReadStringValue(key, null);
            var value = foundValue.Item1;

            if (foundValue.Item2)
                return value;

            throw new ArgumentException("Error getting string property. Key " + key + " was not found in config.");
        }

        public Tuple<string, bool> ReadStringValue(string key, ILogger logger, string defaultValue = null)
        {
            Tuple<string, bool> foundValue;
            // The ?. makes an absent key and an entry holding a null value both come out as null,
            // which is treated below as missing.
            var section = _settings[key]?.Value;

            if (string.IsNullOrEmpty(section))
            {
                if (section == null)
                {
                    foundValue = new Tuple<string, bool>(defaultValue, false);
                    // Through the ?? true, a null default counts as no default and makes
                    // HandleMissingField warn.
                    HandleMissingField(key, logger, defaultValue?.Equals(default(string)) ?? true);
                }
                else
                {
                    // A present but empty value counts as found: "" comes back with true, and a
                    // warning is logged.
                    foundValue = new Tuple<string, bool>(section, true);
                    var message = string.Format(CultureInfo.InvariantCulture, "Empty configuration found for key {0}", key);
                    logger?.Warn(message, "ReadStringValue");                    
                }
            }
            else
            {
                foundValue = new Tuple<string, bool>(section, true);
            }

            return foundValue;
        }

        public Tuple<TimeSpan, bool> ReadTimespan(string key, ILogger logger, TimeSpan defaultValue)
        {
            Tuple<TimeSpan, bool> parsedVal;

            var section = _settings[key];

            // Absent keys and blank values are reported separately, but both return the default
            // with false.
            if (section == null)
            {
                parsedVal = new Tuple<TimeSpan, bool>(defaultValue, false);  //default value for return
                var message = string.Format(CultureInfo.InvariantCulture, "Configuration value not found for key {0}", key);
                logger.Warn(message, "ReadTimespan");
                return parsedVal;
            }

            var rawVal = section.Value;

            if (string.IsNullOrWhiteSpace(rawVal))
            {
                parsedVal = new Tuple<TimeSpan, bool>(defaultValue, false);
                var message = string.Format(CultureInfo.InvariantCulture, "Empty configuration found for key {0}", key);
                logger.Warn(message, "ReadTimespan");                
            }
            else
            {
                try
                {
                    // The value must be an ISO 8601 duration such as "PT30S"; a parse failure is
                    // logged and gives the default.
                    parsedVal = new Tuple<TimeSpan, bool>(XmlConvert.ToTimeSpan(rawVal), true);
                }
                catch (Exception ex)
                {
                    logger.Warn($"Failed to convert {key}: {rawVal} to TimeSpan: {ex.Message}", "ReadTimespan");
                    parsedVal = new Tuple<TimeSpan, bool>(defaultValue, false); //default value for return
                }
            }
            return parsedVal;
        }

        public T GetSection<T>(string name = null) where T : class
        {
            // This will allow the user to get a section from the config file
            // By default, the class type is the key, but the user can ask for a specific configuration section
            // for a given class.
            var sectionName = string.IsNullOrEmpty(name) ? typeof(T).Name : name;
            // A section that exists but has a different type makes this cast throw
            // InvalidCastException, and an absent section yields null.
            return (T)GetSection(sectionName);
        }

        public object GetSection(string sectionName)
        {
            return _configuration.GetSection(sectionName);
        }

        public bool WriteValue(string key, string value, bool createIfNotExist, ILogger logger)
        {
            try
            {
                // A missing key is added only when createIfNotExist is set, and an existing key is
                // overwritten whatever the flag. A missing key without the flag returns false with
                // nothing saved.
                if (createIfNotExist && _settings[key] == null)
                {
                    _settings.Add(key, value);
                }
                else if (_settings[key] != null)
                {
                    _settings[key].Value = value;
                }
                else
                {
                    return false;
                }

                // Reads through this instance see the new value at once, because _settings itself
                // was modified before saving.
                _configuration.Save();

                return true;
            }
            catch (Exception ex)
            {
                logger.Error("Error while trying to write value to app settings. Error Msg: " + ex.Message, "WriteValue");
                return false;
            }
        }

        public bool WriteConnectionString(string dbName, string value, ILogger logger)
        {
            try
            {
                var connStrElement = _connectionStrings[dbName];

                if (connStrElement != null)
                {
                    // After the save, _connectionStrings already holds the new string, so
                    // TryGetConnectionString on this instance returns it.
                    connStrElement.ConnectionString = value;
                    _configuration.Save();
                    return true;
                }
                else
                {
                    logger.Warn("Could not found the DB name " + dbName +
                                " in the app connection strings. could not update it",
                                "WriteConnectionString");
                    return false;
                }
            }
            catch (Exception ex)
            {
                logger.Error("Error while trying to update the connection string of " + dbName +
                            ". Error Msg: " + ex.Message, "WriteConnectionString");
                return false;
            }
        }
        #endregion

        #region Private
        /// <summary>
        /// Public and static so AppConfig can share it, even though it sits in the Private region.
        /// It does nothing for a null logger. Callers pass isWarn as true when their default equals
        /// default(T), which selects Warn over Debug.
        /// </summary>
        public static void HandleMissingField(string key, ILogger logger, bool isWarn)
        {
            if (logger == null)
                return;
            var logMsg = "Configuration value not found for key " + key + ".";
            if (isWarn)
                logger.Warn(logMsg, nameof(HandleMissingField));
            else
                logger.Debug(logMsg, nameof(HandleMissingField));
        }
        #endregion
    }
}
