/*
 * Groups the two log parameter settings with the flow and system alarm masks. It converts them to
 * and from the native LOG_PARAM_CNFG struct by calling each part's From or ToStruct.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System.Linq.Expressions;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class LogParamConfigDTO
    {
        public LogParamDTO FirstLog { get; set; }

        public LogParamDTO SecondLog { get; set; }

        public LogFlowAlarmDTO FlowLogsAlarms{ get; set; }

        public LogSysAlarmDTO SysLogsAlarms { get; set; }

        internal static LogParamConfigDTO From(LOG_PARAM_CNFG pDataStruct)
        {
            return new LogParamConfigDTO
            {
                FirstLog = LogParamDTO.From(pDataStruct.sFirstLog),
                SecondLog = LogParamDTO.From(pDataStruct.sSecondLog),
                FlowLogsAlarms = LogFlowAlarmDTO.From(pDataStruct.uFlowLogAlarms),
                SysLogsAlarms = LogSysAlarmDTO.From(pDataStruct.uSysLogAlarms),
            };
        }

        /// <summary>
        /// All four nested DTOs must be set, or a NullReferenceException is thrown; each part
        /// produces its own struct, and those are combined here.
        /// </summary>
        internal LOG_PARAM_CNFG ToStruct()
        {
            return new LOG_PARAM_CNFG
            {
                sFirstLog = FirstLog.ToStruct(),
                sSecondLog = SecondLog.ToStruct(),
                uFlowLogAlarms = FlowLogsAlarms.ToStruct(),
                uSysLogAlarms = SysLogsAlarms.ToStruct(),
            };
        }
    }
}
