/*
 * Holds the outcome of a sign-in: the user's identity, the access token, the role list, and
 * whether the result came from the online path.
 */
using System.Collections.Generic;

namespace Octave.UI.Services
{
    public class LoginResult
    {
        public string? UserName { get; set; }
        public string? UserId { get; set; }
        public string? Token { get; set; }
        public string? Role { get; set; }
        public List<string> Roles { get; set; } = new List<string>();
        public bool IsConnected { get; set; }
    }


}
