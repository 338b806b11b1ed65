/*
 * Exposes the pipeTypeStandard byte array of PIPE_STANDARD_Type as Type. From and ToStruct both
 * assign the array reference itself, not a copy. The object and the struct therefore share one
 * array, and a change to an element through either is seen by both.
 */
using ZendeBex.Log;
using System;
using Wrapper = Octave.Communication.OctaveComm.Wrapper;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;
namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class PipeStandardTypeDTO
    {
        internal static PipeStandardTypeDTO From(PIPE_STANDARD_Type pDataStruct)
        {
            return new PipeStandardTypeDTO()
            {
                Type = pDataStruct.pipeTypeStandard,
            };
        }

        public byte[] Type
        {
            get;set;
        }
        internal PIPE_STANDARD_Type ToStruct()
        {
            return new PIPE_STANDARD_Type()
            {
                pipeTypeStandard = this.Type
            };
        }

    }
}
