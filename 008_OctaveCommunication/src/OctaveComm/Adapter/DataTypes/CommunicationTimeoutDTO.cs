/*
 * Moves the native one-byte communication timeout interval into TimeInterval and back, unchanged.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class CommunicationTimeoutDTO
    {
        internal static CommunicationTimeoutDTO From(COMM_TIMEOUT pDataStruct)
        {
            return new CommunicationTimeoutDTO()
            {
                TimeInterval = pDataStruct.time_interval
            };
        }

        public byte TimeInterval
        {
            get;set;
        }

        /// <summary>
        /// TimeInterval is a byte on both sides, so values stay within 0 to 255 and nothing is
        /// narrowed.
        /// </summary>
        internal COMM_TIMEOUT ToStruct()
        {
            return new COMM_TIMEOUT()
            {
                time_interval = this.TimeInterval
            };
        }
    }
}
