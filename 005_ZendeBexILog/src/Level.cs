namespace ZendeBex.ILog
{
    /// <summary>
    /// Define logging level: priority levels, order by priority: debug, info, warning, error, fatal
    /// </summary>
    public enum Level
    {
        /// <summary>
        /// low priority level: debug message
        /// </summary>
        Debug = 0,

        /// <summary>
        /// medium priority level: info message
        /// </summary>
        Info = 1,

        /// <summary>
        /// normal priority level: warning message
        /// </summary>
        Warning = 2,

        /// <summary>
        /// high priority level: error message
        /// </summary>
        Error = 3,

        /// <summary>
        /// highest priority level: fatal message
        /// </summary>
        Fatal = 4
    }
}
