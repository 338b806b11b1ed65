/*
 * Maps PULSE_PAR to an object holding pulse widths, resolutions and modes as arrays, plus one unit
 * byte. From and ToStruct pass the arrays by reference, so the object and the struct share them
 * and an element changed on one side shows on the other. No array length is checked here.
 */
using ZendeBex.Log;
using System;
using Wrapper = Octave.Communication.OctaveComm.Wrapper;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class PulseParametersDTO
    {
        internal static PulseParametersDTO From(PULSE_PAR pDataStruct)
        {
            return new PulseParametersDTO()
            {
                PulseWidth = pDataStruct.pulse_width,
                PulseMode = pDataStruct.pulse_mode,
                PulseRes = pDataStruct.pulse_res,
                PulseUnits = pDataStruct.pulse_units
            };
        }

        public UInt16[] PulseWidth {
            get;set;
        }
        public byte PulseUnits {
            get;set;
        }
        public UInt16[] PulseRes {
            get;set;
        }
        public UInt32[] PulseMode {
            get;set;
        }

        /// <summary>
        /// The arrays go out exactly as the caller set them; nothing here pads, trims or copies
        /// them.
        /// </summary>
        internal PULSE_PAR ToStruct()
        {
            return new PULSE_PAR()
            {
                pulse_mode = this.PulseMode,
                pulse_res =this. PulseRes,
                pulse_units = this.PulseUnits,
                pulse_width = this.PulseWidth
            };
        }
    }
}
