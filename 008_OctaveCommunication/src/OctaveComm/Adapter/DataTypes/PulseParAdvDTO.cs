/*
 * Converts the PULSE_PAR_ADV struct, of which the object keeps only PulseMaxFlow.
 */
using ZendeBex.Log;
using System;
using Wrapper = Octave.Communication.OctaveComm.Wrapper;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class PulseParAdvDTO
    {
        public Double PulseMaxFlow { get; set; }

        internal static PulseParAdvDTO From(PULSE_PAR_ADV pDataStructure)
        {
            return new PulseParAdvDTO()
            {
                PulseMaxFlow = pDataStructure.PulseMaxFlow
            };
        }

        /// <summary>
        /// Reserve is rebuilt as three zeros on each call, so any reserve words read through From
        /// are not carried back into the struct.
        /// </summary>
        internal PULSE_PAR_ADV ToStruct()
        {
            return new PULSE_PAR_ADV()
            {
                PulseMaxFlow = this.PulseMaxFlow,
                Reserve = new UInt32[]
                {
                    0,
                    0,
                    0,
                },
            };
        }
    }
}
