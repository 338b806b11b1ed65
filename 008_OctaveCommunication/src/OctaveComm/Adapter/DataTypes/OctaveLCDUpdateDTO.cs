/*
 * Describes an LCD update for the device: a common part plus the PulseOne, PulseTwo, Temperature
 * and AMIType bytes.
 */
using ZendeBex.Log;
using Wrapper = Octave.Communication.OctaveComm.Wrapper;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class OctaveLCDUpdateDTO
    {
        /// <summary>
        /// Takes no input and builds a default update: the common part comes from
        /// LCDUpdateCommonDTO.From() and each of the four bytes is set to zero.
        /// </summary>
        public static OctaveLCDUpdateDTO From()
        {
            return new OctaveLCDUpdateDTO
            {
                Common = LCDUpdateCommonDTO.From(),
                PulseOne =0,
                PulseTwo = 0,
                Temperature = 0,
                AMIType = 0
            };
        }

        public  LCDUpdateCommonDTO Common { get; set; }
        public byte PulseOne { get; set; }
        public byte PulseTwo { get; set; }
        public byte Temperature { get; set; }
        public byte AMIType { get; set; }
    }
}
