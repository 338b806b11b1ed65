/*
 * Holds the pressure log setting of the second log parameter block. It converts it to and from the
 * native LOG_PARAM_CNFG2 struct.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System.Linq.Expressions;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class LogParamConfig2DTO
    {
        public LogParamDTO PressureLog { get; set; }

        internal static LogParamConfig2DTO From(LOG_PARAM_CNFG2 pDataStruct)
        {
            return new LogParamConfig2DTO
            {
                PressureLog = LogParamDTO.From(pDataStruct.sPressureLog),
            };
        }

        /// <summary>
        /// The reserved area is always sent as 15 zero bytes, and PressureLog must be set before
        /// this call.
        /// </summary>
        internal LOG_PARAM_CNFG2 ToStruct()
        {
            return new LOG_PARAM_CNFG2
            {
                sPressureLog = PressureLog.ToStruct(),
                reserved = new byte[15]
            };
        }

    }
}
