namespace ZendeBex.DataCollector.Helpers
{
    using System;
    using System.IO;

    /// <summary>
    /// A class that contains all private constants used within the assembly.
    /// </summary>
    static class Constants
    {
        /// <summary>
        /// The vendor folder name literal.
        /// </summary>
        public const string ZENDEBEX = "ZendeBex";

        /// <summary>
        /// The register file suffix that will be used to create the application registration.
        /// </summary>
        public const string REGISTER_FILE_SUFFIX = "Registration";

        /// <summary>
        /// The data collector literal.
        /// </summary>
        public const string DATA_COLLECTOR = "DataCollector";

        /// <summary>
        /// The file name prefix that is used when creating a new data collector log file and also used to filter the log file
        /// names to full fil certain logic in LogReader class.
        /// </summary>
        public const string FILE_NAME_PREFIX = "DataCollectorLogFile";

        /// <summary>
        /// The data collector end point URI configuration name.
        /// </summary>
        public const string END_POINT_URI_CONFIG_NAME = "DataCollectorEndPoint";

        /// <summary>
        /// The data collector test mode configuration name.
        /// </summary>
        public const string DATA_COLLECTOR_TEST_MODE = "DataCollectorTestMode";

        /// <summary>
        /// The data collector retry interval configuration name.
        /// </summary>
        public const string RETRY_INTERVAL_CONFIG_NAME = "DataCollectorRetryInterval";

        /// <summary>
        /// The data collector retry count configuration name.
        /// </summary>
        public const string RETRY_COUNT_CONFIG_NAME = "DataCollectorRetryCount";

        /// <summary>
        /// The data collector retry factor configuration name.
        /// </summary>
        public const string RETRY_FACTOR_CONFIG_NAME = "DataCollectorRetryFactor";

        /// <summary>
        /// The data collector timeout in milliseconds configuration name.
        /// </summary>
        public const string DISPOSE_TIMEOUT_IN_MILLI_CONFIG_NAME = "DataCollectorDisposeTimeoutInMilli";

        /// <summary>
        /// Gets the common path where almost all the files used by the assembly will be found.
        /// </summary>
        public static string COMMON_PATH = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            ZENDEBEX,
            DATA_COLLECTOR);
    }
}
