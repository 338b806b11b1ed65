using ZendeBex.DataCollector.Models;

namespace ZendeBex.DataCollector
{
    /// <summary>
    /// An interface that defines a user registrar that will check and register users.
    /// </summary>
    public interface IUserRegistrar
    {
        /// <summary>
        /// Checks if the user is already registered.
        /// </summary>
        /// <param name="userRegistration">The user registration object.</param>
        /// <param name="applicationName">The case sensitive application name.</param>
        /// <returns><code>true</code> if the user is already registered and <code>false</code> otherwise.</returns>
        bool IsUserRegistered(UserRegistration userRegistration, string applicationName);

        /// <summary>
        /// Registers the user.
        /// </summary>
        /// <param name="userRegistration">The user registration object.</param>
        /// <param name="applicationName">The case sensitive application name.</param>
        /// <param name="userRegistrationFormatted">The user registration formatted (i.e. in JSON format).</param>
        void RegisterUser(UserRegistration userRegistration, string applicationName, string userRegistrationFormatted);
    }
}
