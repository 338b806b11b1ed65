/*
 * Maps UPDATE_CCW_s to a class under different names: updatePeriodOnOff becomes UpdateMode and
 * updatePeriod becomes Period. ToStruct reverses the mapping.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class A3GUpdateCCWDTO
    {
        public byte UpdateMode { get; set; }

        /// <summary>
        /// Unsigned 16-bit, so from 0 to 65535; no unit is applied here.
        /// </summary>
        public UInt16 Period { get; set; }

        internal static A3GUpdateCCWDTO From(UPDATE_CCW_s pDataStructure)
        {
            return new A3GUpdateCCWDTO
            {
                UpdateMode = pDataStructure.updatePeriodOnOff,
                Period = pDataStructure.updatePeriod
            };
        }

        internal UPDATE_CCW_s ToStruct()
        {
            return new UPDATE_CCW_s
            {
                updatePeriodOnOff = UpdateMode,
                updatePeriod = Period
            };
        }
    }
}
