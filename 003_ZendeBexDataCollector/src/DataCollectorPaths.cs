/*
 * Computes, on each access, the shared folder ZendeBex\DataCollector under common application
 * data, and a log folder below it named after the entry assembly.
 */
using System;
using System.IO;
using System.Reflection;

namespace ZendeBex.DataCollector
{
    public class DataCollectorPaths
    {
        public string CommonFolder => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            "ZendeBex", "DataCollector");

        public string LogFolderPath => Path.Combine(CommonFolder, (Assembly.GetEntryAssembly()?.GetName().Name) ?? string.Empty);
    }
}
