namespace ZendeBex.DataCollector.Helpers
{
    /// <summary>
    /// A class that contains all the message types supported.
    /// </summary>
    static class MessageTypes
    {
        /// <summary>
        /// Application registration.
        /// </summary>
        public const string APPLICATION_REGISTRATION = "ApplicationRegistration";

        /// <summary>
        /// Command execution.
        /// </summary>
        public const string COMMAND_EXECUTION = "CommandExecution";

        /// <summary>
        /// Login attempt.
        /// </summary>
        public const string LOGIN_ATTEMPT = "LoginAttempt";

        /// <summary>
        /// User registration.
        /// </summary>
        public const string USER_REGISTRATION = "UserRegistration";
    }
}
