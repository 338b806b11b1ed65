using System;
using System.IO;

using ZendeBex.DataCollector.Models;

using static ZendeBex.DataCollector.Helpers.Constants;

namespace ZendeBex.DataCollector
{
    /// <summary>
    /// A class that used to check and register users that already registered.
    /// </summary>
    public class UserRegistrar : IUserRegistrar
    {
        /// <summary>
        /// The file name that will used to check if a user is already registered.
        /// </summary>
        private const string FILE_NAME = "UserRegistrationData";

        /// <summary>
        /// Checks if the user is already registered. The check is done by checking if a certain file exists or not.
        /// </summary>
        /// <param name="userRegistration">The user registration object.</param>
        /// <param name="applicationName">The case sensitive application name.</param>
        /// <returns><code>true</code> if the user is already registered and <code>false</code> otherwise.</returns>
        public bool IsUserRegistered(UserRegistration userRegistration, string applicationName)
        {
            // The marker file name joins the names and application name with no separator, so
            // "Ann"+"Lee" and "An"+"nLee" map to the same file and count as one user. Application
            // name is compared as the file system compares names.
            return File.Exists(GetFilePath(userRegistration.FirstName, userRegistration.LastName, applicationName));
        }

        /// <summary>
        /// Registers the user. The registration is done by creating a file on the disk if the user will try to register it again, we
        /// will know that this user is registered since there will be an existence of the file on the disk.
        /// </summary>
        /// <param name="userRegistration">The user registration object.</param>
        /// <param name="applicationName">The case sensitive application name.</param>
        /// <param name="userRegistrationFormatted">The user registration formatted (i.e. in JSON format).</param>
        public void RegisterUser(UserRegistration userRegistration, string applicationName, string userRegistrationFormatted)
        {
            // Returning early keeps the first marker file's contents; a later call with different
            // formatted data never overwrites it.
            if (IsUserRegistered(userRegistration, applicationName))
            {
                return;
            }

            // The marker's existence is the registration; its contents are the formatted record.
            // Two callers passing the check together may both write.
            File.WriteAllText(GetFilePath(userRegistration.FirstName, userRegistration.LastName, applicationName), userRegistrationFormatted);
        }

        private string GetFilePath(string firstName, string lastName, string applicationName)
        {
            // Trailing separators are trimmed so the base compares equal to what
            // Path.GetDirectoryName returns for a file inside it.
            string basePath = Path.GetFullPath(COMMON_PATH)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // GetFullPath resolves any ".." or separators carried in the names before the
            // directory check.
            string filePath = Path.GetFullPath(Path.Combine(basePath, FILE_NAME + firstName + lastName + applicationName));

            // A name containing a separator or "..", for example a first name of "..\x", resolves
            // outside the common folder and is rejected here.
            if (!string.Equals(Path.GetDirectoryName(filePath), basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("The user registration file name must not contain directory information.");
            }

            return filePath;
        }
    }
}
