/*
 * Copies the system log alarm mask between the native SYS_LOG_ALARM_u struct and a DTO, using
 * usMask.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System.Linq.Expressions;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class LogSysAlarmDTO
    {
        public ushort Mask { get; set; }

        /// <summary>
        /// The whole ushort mask is copied unchanged.
        /// </summary>
        internal static LogSysAlarmDTO From(SYS_LOG_ALARM_u pDataStructure)
        {
            return new LogSysAlarmDTO
            {
                Mask = pDataStructure.usMask
            };
        }

        internal SYS_LOG_ALARM_u ToStruct()
        {
            return new SYS_LOG_ALARM_u { usMask = Mask };
        }
    }
}
