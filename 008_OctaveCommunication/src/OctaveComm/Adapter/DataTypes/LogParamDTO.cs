/*
 * Copies one log setting, an enable byte and a ushort duration, to and from the native LOG_PARAM_s
 * struct. It is used for each log entry in both log configuration DTOs.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System.Linq.Expressions;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class LogParamDTO
    {
        public byte Enable { get; set; }

        public ushort Duration { get; set; }

        internal static LogParamDTO From(LOG_PARAM_s pDataStructure)
        {
            return new LogParamDTO
            {
                Enable = pDataStructure.Enable,
                Duration = pDataStructure.Duration
            };
        }

        internal LOG_PARAM_s ToStruct()
        {
            return new LOG_PARAM_s { Enable = Enable, Duration = Duration };
        }
    }
}
