namespace ZendeBex.DataCollector
{
    using System.Collections.Generic;

    /// <summary>
    /// An interface that defines a log reader.
    /// </summary>
    public interface ILogReader
    {
        /// <summary>
        /// Gets all the logs paths.
        /// </summary>
        /// <returns>A list of strings where each entry is the path to a log file.</returns>
        IEnumerable<string> GetLogsPaths();

        /// <summary>
        /// Reads a log.
        /// </summary>
        /// <param name="path">A path to a log file which must come from GetLogsPaths method.</param>
        /// <returns>The content of that log file.</returns>
        string ReadLog(string path);
    }
}
