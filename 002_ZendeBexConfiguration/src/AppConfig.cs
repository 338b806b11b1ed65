/*
 * Reads typed values from the running application's appSettings and connectionStrings through the
 * static ConfigurationManager, and writes them back to the executable's config file. Every read
 * returns a Tuple whose Item1 is the value and whose Item2 says whether that value came from
 * configuration. When a key is absent or its text cannot be converted, the read returns the
 * caller's default with false and writes a log entry. Missing-key logging goes through
 * AppConfigRepository.HandleMissingField, which chooses between warning and debug level. The write
 * methods open the exe configuration, save it, then refresh the section so that later
 * ConfigurationManager reads see the change.
 */
using ZendeBex.ILog;
using System;
using System.Configuration;
using System.Globalization;
using System.Xml;

namespace ZendeBex.Configuration
{
    /*----DEPRECATED----*/
    [Obsolete("Use AppConfigRepository instead, this one will be removed soon.")]
    public class AppConfig
    {
        [Obsolete("Use AppConfigRepository instead, this one will be removed soon.")]
        public static Tuple<T, bool> ReadPrimitiveValue<T>(string key, ILogger logger, T defaultValue = default(T))
        {
            // The result starts as (defaultValue, false) and is replaced only after a successful
            // conversion, so the missing path and the failing path both return the default.
            Tuple<T, bool> foundValue = new Tuple<T, bool>(defaultValue, false); //default value for return
            string rawVal = ConfigurationManager.AppSettings[key];
            if (string.IsNullOrEmpty(rawVal))
            {
                // Only null or empty text counts as missing. Equals(defaultValue, default(T)) is
                // true when the caller gave no real default, and that makes HandleMissingField
                // warn: a missing int key read with default 0 logs a warning, while with default
                // 8080 it logs only at debug level.
                AppConfigRepository.HandleMissingField(key, logger, Equals(defaultValue, default(T)));
            }
            else
            {
                try
                {
                    T convertedVal;
                    // Enums are parsed by name or numeric text. Every other type goes through
                    // Convert.ChangeType with the invariant culture, so "1.5" reads as 1.5 for a
                    // double whatever the machine's locale.
                    if (typeof(T).IsEnum)
                        convertedVal = (T)Enum.Parse(typeof(T), rawVal);
                    else
                        convertedVal = (T)Convert.ChangeType(rawVal, typeof(T), CultureInfo.InvariantCulture);
                    foundValue = new Tuple<T, bool>(convertedVal, true);
                }
                catch (Exception ex)
                {
                    logger.Warn(string.Format("Conversion of configuration value {0} to type {1} ", rawVal, typeof(T)) +
                        string.Format("failed for key {0}: {1}", key, ex),
                        "ReadPrimitiveValue");
                }
            }                
            return foundValue;
        }

        [Obsolete("Use AppConfigRepository instead, this one will be removed soon.")]
        public static Tuple<TE, bool> ReadEnumValue<TE>(string key, ILogger logger, TE defaultValue = default(TE))
        {
            Tuple<TE, bool> foundValue = new Tuple<TE, bool>(defaultValue, false); //default value for return
            string rawVal = ConfigurationManager.AppSettings[key];
            if (string.IsNullOrEmpty(rawVal))
            {
                // Same warn-or-debug rule as ReadPrimitiveValue: a default equal to the enum's
                // zero value counts as no default.
                AppConfigRepository.HandleMissingField(key, logger, defaultValue.Equals(default(TE)));
            }
            else
            {
                try
                {
                    // Enum.Parse is case-sensitive and also accepts numeric text or
                    // comma-separated names for flags enums; any failure is logged and the default
                    // is returned.
                    foundValue = new Tuple<TE, bool>((TE)Enum.Parse(typeof(TE), rawVal), true);
                }
                catch (Exception ex)
                {
                    logger.Warn(string.Format("Conversion of configuration value {0} to type {1} ", rawVal, typeof(TE)) +
                        string.Format("failed for key {0}: {1}", key, ex),
                        "ReadEnumValue");
                }
            }            
            return foundValue;
        }

        [Obsolete("Use AppConfigRepository instead, this one will be removed soon.")]
        public static Tuple<string, bool> ReadStringValue(string key, ILogger logger, string defaultValue = null)
        {
            Tuple<string, bool> foundValue;
            string rawVal = ConfigurationManager.AppSettings[key];
            if (string.IsNullOrEmpty(rawVal))
            {
                // A null value means the key is absent, so the default comes back with false. An
                // empty value means the key exists but is blank, so "" comes back with true and a
                // warning is logged.
                if (rawVal == null)
                {
                    foundValue = new Tuple<string, bool>(defaultValue, false); //default value for return
                    // Through the ?? true, a null default counts as no default, so a missing key
                    // is logged as a warning.
                    AppConfigRepository.HandleMissingField(key, logger, defaultValue?.Equals(default(string)) ?? true);
                }
                else
                {
                    foundValue = new Tuple<string, bool>(rawVal, true);
                    string message = string.Format(CultureInfo.InvariantCulture, "Empty configuration found for key {0}", key);
                    logger.Warn(message, "ReadStringValue");
                }                      
            }
            else
            {
                foundValue = new Tuple<string, bool>(rawVal, true);
            }
            return foundValue;
        }

        [Obsolete("Use AppConfigRepository instead, this one will be removed soon.")]
        public static Tuple<string, bool> ReadConnectionString(string name, ILogger logger, string defaultValue = null)
        {
            Tuple<string, bool> foundValue;
            // The lookup uses the name attribute of the connectionStrings entry. An absent entry
            // returns the default with false and logs a warning whatever default was passed.
            var value = ConfigurationManager.ConnectionStrings[name];
            if (value != null)
            {
                foundValue = new Tuple<string, bool>(value.ConnectionString, true);
            }
            else
            {
                foundValue = new Tuple<string, bool>(defaultValue, false);  //default value for return
                logger.Warn("Connection string not found for name " + name, "ReadConnectionString");
            }
            return foundValue;
        }

        [Obsolete("Use AppConfigRepository instead, this one will be removed soon.")]
        public static Tuple<TimeSpan, bool> ReadTimespan(string key, ILogger logger, TimeSpan defaultValue)
        {
            Tuple<TimeSpan, bool> parsedVal;
            string rawVal = ConfigurationManager.AppSettings[key];
            // Whitespace-only text counts as empty here, and the message names which of the two
            // cases occurred.
            if (string.IsNullOrWhiteSpace(rawVal))
            {
                parsedVal = new Tuple<TimeSpan, bool>(defaultValue, false);  //default value for return
                string message = string.Format(CultureInfo.InvariantCulture, 
                    rawVal == null ? "Configuration value not found for key {0}" : 
                    "Empty configuration found for key {0}", key);
                logger.Warn(message, "ReadTimespan");
            }
            else
            {
                try
                {
                    // XmlConvert expects an ISO 8601 duration such as "PT30S" (30 seconds); text
                    // like "00:00:30" throws and falls back to the default.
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

        [Obsolete("Use AppConfigRepository instead, this one will be removed soon.")]
        public static bool WriteValue(string key, string value, bool createIfNotExist, ILogger logger)
        {
            try
            {
                var currentConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

                // A missing key is added only when createIfNotExist is set, and an existing key is
                // overwritten whatever the flag. A missing key without the flag returns false
                // before anything is saved.
                if (createIfNotExist && currentConfig.AppSettings.Settings[key] == null)
                {
                    currentConfig.AppSettings.Settings.Add(key, value);
                }
                else if (currentConfig.AppSettings.Settings[key] != null)
                {
                    currentConfig.AppSettings.Settings[key].Value = value;
                }
                else
                {
                    return false;
                }

                currentConfig.Save();

                // Without this refresh, ConfigurationManager.AppSettings would keep serving the
                // section it already loaded, so the read methods above would not see the new
                // value.
                ConfigurationManager.RefreshSection("appSettings");

                return true;
            }
            catch (Exception ex)
            {
                logger.Error("Error while trying to write value to app settings. Error Msg: " + ex.Message, "WriteValue");
                return false;
            }
        }

        [Obsolete("Use AppConfigRepository instead, this one will be removed soon.")]
        public static bool WriteConnectionString(string dbName, string value, ILogger logger)
        {
            try
            {
                var currentConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                var connStrElement = currentConfig.ConnectionStrings.ConnectionStrings[dbName];

                if (connStrElement != null)
                {
                    // The connection string is changed in the executable's own config file and
                    // saved; the section is then refreshed so later reads see the new value.
                    connStrElement.ConnectionString = value;
                    currentConfig.Save();
                    ConfigurationManager.RefreshSection("connectionStrings");
                    return true;
                }
                else
                {
                    // An unknown name is never added; this method only updates entries that
                    // already exist.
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
    }
}
