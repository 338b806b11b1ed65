/*
 * Carries the native communication mode as a raw uint in both directions, with no range check.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class CommunicationModeDTO
    {
        /// <summary>
        /// A public constant for callers to compare Mode against; neither conversion here uses it.
        /// </summary>
        public const int LoRa = 0x10;

        internal static CommunicationModeDTO From(COMM_MODE pDataStruct)
        {
            return new CommunicationModeDTO()
            {
                Mode = pDataStruct.mode
            };
        }

        public uint Mode { get; set; }

        internal COMM_MODE ToStruct()
        {
            return new COMM_MODE()
            {
                mode = this.Mode                
            };
        }
    }
}
