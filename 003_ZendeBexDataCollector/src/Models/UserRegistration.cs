namespace ZendeBex.DataCollector.Models
{
    using System;

    using static Helpers.MessageTypes;

    /// <summary>
    /// A class that represents the user registration.
    /// </summary>
    public class UserRegistration
    {
        /// <summary>
        /// The message type.<para/>
        /// This field cannot be edited by the user because its used for formatting purposes.
        /// </summary>
        public readonly string MessageType = USER_REGISTRATION;

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="userId">The user ID. Use <code>null</code> if no user ID.</param>
        /// <param name="firstName">The user's first name.</param>
        /// <param name="lastName">The user's last name.</param>
        /// <param name="companyName">The user's company name.</param>
        /// <param name="email">The user's email.</param>
        /// <param name="phone">The user's phone.</param>
        /// <param name="cellPhone">The user's cell phone.</param>
        /// <param name="registrationTimeUtc">The user's registration time in UTC.</param>
        public UserRegistration(int? userId, string firstName, string lastName, string companyName, string email, string phone, string cellPhone, DateTime registrationTimeUtc)
        {
            // A null UserId means no ID. First and last name, together with the application name,
            // form the marker file name, so separators or ".." in them make registration throw.
            UserId = userId;
            FirstName = firstName;
            LastName = lastName;
            CompanyName = companyName;
            Email = email;
            Phone = phone;
            CellPhone = cellPhone;
            RegistrationTimeUtc = registrationTimeUtc;
        }

        /// <summary>
        /// Gets the user ID. If it's <code>null</code>, that means, no user ID for the user.
        /// </summary>
        public int? UserId { get; }

        /// <summary>
        /// Gets the user's first name.
        /// </summary>
        public string FirstName { get; }

        /// <summary>
        /// Gets the user's last name.
        /// </summary>
        public string LastName { get; }

        /// <summary>
        /// Gets the user's company name.
        /// </summary>
        public string CompanyName { get; }

        /// <summary>
        /// Gets the user's email.
        /// </summary>
        public string Email { get; }

        /// <summary>
        /// Gets the user's phone.
        /// </summary>
        public string Phone { get; }

        /// <summary>
        /// Gets the user's cell phone.
        /// </summary>
        public string CellPhone { get; }

        /// <summary>
        /// Gets the user's registration time in UTC.
        /// </summary>
        public DateTime RegistrationTimeUtc { get; }
    }
}
