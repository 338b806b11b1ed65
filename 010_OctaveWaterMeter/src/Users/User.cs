/*
 * Immutable pair of user name and password, both set only through the constructor.
 */
namespace Octave.WaterMeter.Users
{
    public class User
    {
        public string Username { get; private set; }

        public string Password { get; private set; }

        public User(string pUsername, string pPassword)
        {
            Username = pUsername;
            Password = pPassword;
        }
    }
}
