namespace ZendeBex.DataCollector
{
    using ZendeBex.DataCollector.Models;

    /// <summary>
    /// An interface that defines a formatter that can format the different models.
    /// </summary>
    public interface IFormatter
    {
        /// <summary>
        /// Formats an instance from the user registration.
        /// </summary>
        /// <param name="userRegistration">The user registration to be formatted on.</param>
        /// <returns>The formatted user registration.</returns>
        string FormatUserRegistration(UserRegistration userRegistration);

        /// <summary>
        /// Formats an instance from the application registration.
        /// </summary>
        /// <param name="applicationRegistration">The application registration to be formatted on.</param>
        /// <returns>The formatted application registration.</returns>
        string FormatApplicationRegistration(ApplicationRegistration applicationRegistration);

        /// <summary>
        /// Formats an instance from the command execution for sending.
        /// </summary>
        /// <param name="commandExecution">The command execution for sending to be formatted on.</param>
        /// <returns>The formatted command execution for sending.</returns>
        string FormatCommandExecution(CommandExecutionForSending commandExecution);

        /// <summary>
        /// Formats an instance from the login attempt for sending.
        /// </summary>
        /// <param name="loginAttempt">The login attempt for sending to be formatted on.</param>
        /// <returns>The formatted login attempt for sending.</returns>
        string FormatLoginAttempt(LoginAttemptForSending loginAttempt);
    }
}
