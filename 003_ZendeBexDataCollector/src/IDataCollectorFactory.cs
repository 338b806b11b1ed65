namespace ZendeBex.DataCollector
{
    /// <summary>
    /// An interface that defines the data collector factory that is used to create instances of data collector.
    /// </summary>
    public interface IDataCollectorFactory
    {
        /// <summary>
        /// Creates an instance of a data collector.
        /// </summary>
        /// <returns>An instance of a data collector.</returns>
        IDataCollector CreateDataCollector();
    }
}
