/*
 * One-way view of an ACAM_AMP_ITEM: From copies its up and down ushort values. There is no
 * ToStruct, so this DTO gives no way back to the struct.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class AcamAmpItemDTO
    {
        public ushort ValueUp { get; set; }

        public ushort ValueDown { get; set; }

        internal static AcamAmpItemDTO From(ACAM_AMP_ITEM pAcamAmpItem)
        {
            return new AcamAmpItemDTO
            {
                ValueUp = pAcamAmpItem.nValueUp,
                ValueDown = pAcamAmpItem.nValueDown
            };
        }
    }
}
