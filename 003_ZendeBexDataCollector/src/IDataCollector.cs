namespace ZendeBex.DataCollector
{
    using ZendeBex.DataCollector.Models;

    /// <summary>
    /// An interface that defines the functions of the data collector.<para/>
    /// To dispose the data collector, the function "Dispose" must be called.<para/>
    /// When dispose called, there will be a timeout that the data collector will wait until it ends even if it has not finished yet.<para/>
    /// This timeout is defined in the main configuration file and called: DataCollectorDisposeTimeoutInMilli.<para/>
    /// You can always get an instance of the IDataCollector through the IDataCollectorFactory.<para/>
    /// </summary>
    public interface IDataCollector : System.IDisposable
    {
        /// <summary>
        /// Registers the user (if not registered already).
        /// </summary>
        /// <param name="userRegistration">The user registration object.</param>
        /// <param name="token">The token used for registering user.</param>
        void RegisterUser(UserRegistration userRegistration, string token);

        /// <summary>
        /// Logs the command executions.
        /// </summary>
        /// <param name="commandExecution">The command execution object that the value must be provided fully this object will generate a default ID if not provided.</param>
        /// <param name="token">The token used for logging command executions.</param>
        void LogCommandExecution(CommandExecution commandExecution, string token);

        /// <summary>
        /// Logs the login attempts.
        /// </summary>
        /// <param name="loginAttempt">The login attempt object that the value must be provided fully this object will generate a default ID if not provided.</param>
        /// <param name="token">The token used for logging login attempts.</param>
        void LogLoginAttempt(LoginAttempt loginAttempt, string token);
    }
}
