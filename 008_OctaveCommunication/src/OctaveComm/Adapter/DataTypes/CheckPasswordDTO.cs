/*
 * Exposes the CheckPassword value of the native extended-password check as a string. It is filled
 * by From only, with no way back to the struct.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class CheckPasswordDTO
    {
        public string CheckPwd
        {
            get;
            set;
        }

        internal static CheckPasswordDTO From(CHECK_EXTENDED_PASSWORD pCheckPassword)
        {
            return new CheckPasswordDTO()
            {
                CheckPwd = pCheckPassword.CheckPassword
            };
        }
    }
}
