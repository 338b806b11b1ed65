/*
 * Holds one three-axis sample as signed 16-bit values, each from -32768 to 32767. The values move
 * one to one between this class and ACCM_DATA with no scaling.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class AccmDataDTO
    {
        public Int16 unAxisX { get; set; }

        public Int16 unAxisY { get; set; }

        public Int16 unAxisZ { get; set; }

        internal static AccmDataDTO From(ACCM_DATA pDataStructure)
        {
            return new AccmDataDTO
            {
                unAxisX = pDataStructure.unAxisX,
                unAxisY = pDataStructure.unAxisY,
                unAxisZ = pDataStructure.unAxisZ
            };
        }

        /// <summary>
        /// The values are written back unchanged, so calling From and then ToStruct returns the
        /// same three numbers.
        /// </summary>
        internal ACCM_DATA ToStruct()
        {
            return new ACCM_DATA
            {
                unAxisX = this.unAxisX,
                unAxisY = this.unAxisY,
                unAxisZ = this.unAxisZ
            };
        }
    }
}
