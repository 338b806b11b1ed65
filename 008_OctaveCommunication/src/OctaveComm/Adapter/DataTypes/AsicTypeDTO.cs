/*
 * Wraps the native one-byte type code as the AsicType enum, casting it in From and back to byte in
 * ToStruct.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class AsicTypeDTO
    {
        internal static AsicTypeDTO From(ASIC_TYPE pDataStruct)
        {
            return new AsicTypeDTO()
            {
                Type = (AsicType)pDataStruct.type
            };
        }

        public AsicType Type
        {
            get;
            set;
        }

        /// <summary>
        /// The byte cast keeps only the low eight bits of the enum value.
        /// </summary>
        internal ASIC_TYPE ToStruct()
        {
            return new ASIC_TYPE()
            {
                type = (byte)this.Type
            };
        }
    }
}
