/*
 * Contract for reading typed settings, connection strings and configuration sections from a store
 * and writing settings back; AppConfigRepository implements it.
 */
using System;
using ZendeBex.ILog;

namespace ZendeBex.Configuration
{
    public interface IConfigRepository
    {
        /// <summary>
        /// The Try methods return false and hand back the given default when a key or section is
        /// absent.
        /// </summary>
        bool TryGetValue<T>(string key, out T value, T defaultValue = default(T));
        bool TryGetConnectionString(string key, out string value, string defaultValue = null);
        bool TryGetSection<T>(out T value, T defaultValue = default(T), string key = null) where T : class;


        /// <summary>
        /// These readers return a value with a found flag, whereas ReadPrimitiveValue&lt;T&gt;(key)
        /// and ReadString throw instead of falling back.
        /// </summary>
        Tuple<T, bool> ReadPrimitiveValue<T>(string key, ILogger logger, T defaultValue = default(T));
        Tuple<T, bool> ReadPrimitiveValue<T>(string key, T defaultValue);
        T ReadPrimitiveValue<T>(string key);
        Tuple<T, bool> ReadEnumValue<T>(string key, ILogger logger, T defaultValue = default(T));
        string ReadString(string key);
        Tuple<string, bool> ReadStringValue(string key, ILogger logger, string defaultValue = null);
        Tuple<string, bool> ReadConnectionString(string name, ILogger logger, string defaultValue = null);
        Tuple<string, bool> ReadConnectionString(string name, string defaultValue = null);
        Tuple<TimeSpan, bool> ReadTimespan(string key, ILogger logger, TimeSpan defaultValue);
        object GetSection(string sectionName);
        T GetSection<T>(string name = null) where T : class;
        /// <summary>
        /// In AppConfigRepository both writes return false on failure rather than throwing.
        /// </summary>
        bool WriteValue(string key, string value, bool createIfNotExist, ILogger logger);
        bool WriteConnectionString(string dbName, string value, ILogger logger);
    }

} // end of namespace ZendeBex.Configuration
