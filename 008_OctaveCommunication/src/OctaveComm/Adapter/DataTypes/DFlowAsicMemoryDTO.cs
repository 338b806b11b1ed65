/*
 * Carries a Base, Offset and Value triple of ushorts between the native struct and a DTO. In the
 * struct, offset and value are lowercase.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class DFlowAsicMemoryDTO
    {
        public ushort Base
        {
            get;
            set;
        }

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

        internal static DFlowAsicMemoryDTO From(DFLOW_ASIC_MEM pDataStructure)
        {
            return new DFlowAsicMemoryDTO()
            {
                Base = pDataStructure.Base,
                Offset = pDataStructure.offset,
                Value = pDataStructure.value
            };
        }

        /// <summary>
        /// All three values are ushort on both sides: Base maps to the struct's Base and the other
        /// two to the lowercase members, so a round trip is exact.
        /// </summary>
        internal DFLOW_ASIC_MEM ToStruct()
        {
            return new DFLOW_ASIC_MEM()
            {
                Base = Base,
                offset = Offset,
                value = Value
            };
        }
    }
}
