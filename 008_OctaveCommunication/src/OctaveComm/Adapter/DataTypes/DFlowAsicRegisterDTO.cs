/*
 * Carries an Offset and Value pair of ushorts between the native register struct and callers, in
 * both directions.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class DFlowAsicRegisterDTO
    {
        public ushort Offset
        {
            get;
            set;
        }

        public ushort Value
        {
            get;
            set;
        }

        internal static DFlowAsicRegisterDTO From(DFLOW_ASIC_REG pDataStructure)
        {
            return new DFlowAsicRegisterDTO()
            {
                Offset = pDataStructure.offset,
                Value = pDataStructure.value
            };
        }

        /// <summary>
        /// The counterpart of From: both ushorts map back to the lowercase struct members
        /// unchanged, so a round trip returns the same pair.
        /// </summary>
        internal DFLOW_ASIC_REG ToStruct()
        {
            return new DFLOW_ASIC_REG()
            {
                offset = Offset,
                value = Value
            };
        }
    }
}
