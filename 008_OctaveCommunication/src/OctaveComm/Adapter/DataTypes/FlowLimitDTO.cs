/*
 * Converts between the FLOW_LIMIT struct and an object holding upper, lower and reverse flow
 * limits. From and ToStruct copy the three doubles field by field in both directions with no range
 * checks, so whatever the device reports or the caller sets passes through as is.
 */
using ZendeBex.Log;
using Wrapper = Octave.Communication.OctaveComm.Wrapper;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class FlowLimitDTO
    {
        internal static FlowLimitDTO From(FLOW_LIMIT pDataStructure)
        {
            return new FlowLimitDTO()
            {
                Frl_UP = pDataStructure.frl_up,
                Frl_LOW = pDataStructure.frl_low,
                Frl_Reverse = pDataStructure.frl_reverse
            };
        }

        public double Frl_UP
        {
            set;
            get;
        }
        public double Frl_LOW
        {
            set;
            get;
        }
        public double Frl_Reverse
        {
            set;
            get;
        }

        /// <summary>
        /// All three fields are set, so a From then ToStruct round trip reproduces the struct's
        /// values exactly.
        /// </summary>
        internal FLOW_LIMIT ToStruct()
        {
            return new FLOW_LIMIT()
            {
                frl_up = this.Frl_UP,
                frl_low = this.Frl_LOW,
                frl_reverse = this.Frl_Reverse
            };
        }
    }
}
