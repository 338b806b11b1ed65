/*
 * Moves a password string between the Password structure and an object. From and ToStruct copy
 * PasswordValue unchanged, with no encoding, length check or trimming, so the structure receives
 * exactly the string the caller set.
 */
using ZendeBex.Log;
using Wrapper = Octave.Communication.OctaveComm.Wrapper;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class PasswordDTO
    {
        internal static PasswordDTO From(Password pDataStructure)
        {
            return new PasswordDTO()
            {
                PasswordValue = pDataStructure.PasswordValue
            };
        }

        public string PasswordValue { set; get; }

        internal Password ToStruct()
        {
            return new Password()
            {
                PasswordValue=this.PasswordValue
            };
        }
    }
}
