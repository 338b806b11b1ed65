namespace ZendeBex.DataCollector
{
    /// <summary>
    /// An interface that defines a log writer.
    /// </summary>
    public interface ILogWriter
    {
        /// <summary>
        /// Writes a log.
        /// </summary>
        /// <param name="log">The log to be written.</param>
        void Write(string log);
    }
}
