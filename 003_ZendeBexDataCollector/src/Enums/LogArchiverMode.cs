namespace ZendeBex.DataCollector.Enums
{
    /// <summary>
    /// The log archiver mode.
    /// </summary>
    public enum LogArchiverMode
    {
        /// <summary>
        /// Move the archived logs locally.
        /// </summary>
        SaveLocally,

        /// <summary>
        /// Delete the archived logs.
        /// </summary>
        Delete
    }
}
