using ZendeBex.Log;
using Octave.Communication.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Entities;
using Shared = Octave.Communication.DataTypes;
using Api = Octave.Communication.DataTypes;
using Dll = Octave.Communication.OctaveComm.Wrapper.Api;
using Wrapper = Octave.Communication.OctaveComm.Wrapper;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class PasswordDTO
    {
        /// <summary>
        /// The string passes through unchanged, with no length limit or encoding applied here.
        /// </summary>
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
