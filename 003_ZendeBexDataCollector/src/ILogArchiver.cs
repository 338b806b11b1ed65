namespace ZendeBex.DataCollector
{
    /// <summary>
    /// An interface that defines a log archiver.
    /// </summary>
    public interface ILogArchiver
    {
        /// <summary>
        /// Archives a log from the LogReader.
        /// </summary>
        /// <param name="logPath">The log path as defined in the LogReader interface.</param>
        void Archive(string logPath);
    }
}
