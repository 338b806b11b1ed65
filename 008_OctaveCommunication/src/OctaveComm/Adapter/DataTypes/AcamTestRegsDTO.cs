/*
 * Maps ACAM_TEST_REGS to a class: ADR_Reg becomes Address and REG_Data becomes Data, both unsigned
 * 32-bit. ToStruct writes them back unchanged, and any pair of uint values is accepted.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class AcamTestRegsDTO
    {
        public uint Address { get; set; }

        public uint Data { get; set; }

        internal static AcamTestRegsDTO From(ACAM_TEST_REGS pDataStruct)
        {
            return new AcamTestRegsDTO
            {
                Address = pDataStruct.ADR_Reg,
                Data = pDataStruct.REG_Data
            };
        }
        internal ACAM_TEST_REGS ToStruct()
        {
            return new ACAM_TEST_REGS
            {
                ADR_Reg = this.Address,
                REG_Data = this.Data
            };
        }
    }
}
