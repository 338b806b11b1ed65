namespace ZendeBex.DataCollector.Models
{
    using System;

    /// <summary>
    /// A class that represents the login attempt.
    /// </summary>
    public class LoginAttempt
    {
        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="time">The login attempt time in UTC.</param>
        /// <param name="userName">The user name.</param>
        /// <param name="loginAttemptResult">The login attempt result.</param>
        /// <param name="id">The string GUID. Used as a unique identifier.</param>
        public LoginAttempt(DateTime time, string userName, string loginAttemptResult, string id)
        {
            // Note the parameter order differs from the property order: time comes first and id
            // last; callers passing positional strings must match it.
            Time = time;
            UserName = userName;
            LoginAttemptResult = loginAttemptResult;
            Id = id;
        }

        /// <summary>
        /// Gets the user name.
        /// </summary>
        public string UserName { get; }

        /// <summary>
        /// Gets the GUID as a string. Used as a unique identifier.
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Gets the login attempt time in UTC.
        /// </summary>
        public DateTime Time { get; }

        /// <summary>
        /// Gets the login attempt result.
        /// </summary>
        public string LoginAttemptResult { get; }
    }
}
