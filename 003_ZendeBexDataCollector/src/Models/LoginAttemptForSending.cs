namespace ZendeBex.DataCollector.Models
{
    using System;

    using static Helpers.MessageTypes;

    /// <summary>
    /// A class that represents the login attempt in a sending mode where it has the device ID and the application name.
    /// </summary>
    public class LoginAttemptForSending : LoginAttempt
    {
        /// <summary>
        /// The message type.<para/>
        /// This field cannot be edited by the user because its used for formatting purposes.
        /// </summary>
        public readonly string MessageType = LOGIN_ATTEMPT;

        /// <summary>
        /// Gets the device ID.
        /// </summary>
        public Guid DeviceId { get; }

        /// <summary>
        /// Gets the application name.
        /// </summary>
        public string ApplicationName { get; }

        /// <summary>
        /// Creates a new instance.
        /// <param name="loginAttempt">The login attempt.</param>
        /// <param name="deviceId">The device ID.</param>
        /// <param name="applicationName">The application name.</param>
        /// </summary>
        public LoginAttemptForSending(LoginAttempt loginAttempt, Guid deviceId, string applicationName)
            : base(loginAttempt.Time, loginAttempt.UserName, loginAttempt.LoginAttemptResult, loginAttempt.Id)
        {
            // The base constructor copies the four values from the given attempt; a null
            // loginAttempt throws there. MessageType marks the record as a login attempt.
            DeviceId = deviceId;
            ApplicationName = applicationName;
        }
    }
}
