/*
 * Exposes the three ACAM register arrays of ACAM_REGS under readable names: CR_Reg becomes
 * ConfigRegisters, SHR_Reg becomes SystemRegisters and SRR_Reg becomes StatusRegisters.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes.Sonata;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class AcamRegistersDTO
    {
        public uint[] ConfigRegisters { get; set; }

        public uint[] SystemRegisters { get; set; }

        public uint[] StatusRegisters { get; set; }

        internal static AcamRegistersDTO From(ACAM_REGS pDataStructure)
        {
            return new AcamRegistersDTO
            {
                ConfigRegisters = pDataStructure.CR_Reg,
                SystemRegisters = pDataStructure.SHR_Reg,
                StatusRegisters = pDataStructure.SRR_Reg
            };
        }

        /// <summary>
        /// The arrays are assigned by reference in both directions, so the struct and the DTO share
        /// them. Their lengths are not checked.
        /// </summary>
        internal ACAM_REGS ToStruct()
        {
            return new ACAM_REGS
            {
                CR_Reg = this.ConfigRegisters,
                SHR_Reg = this.SystemRegisters,
                SRR_Reg = this.StatusRegisters
            };
        }
    }
}
