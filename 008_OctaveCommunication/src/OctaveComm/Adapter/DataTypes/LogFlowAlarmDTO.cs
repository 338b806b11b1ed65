/*
 * Copies the flow log alarm mask between the native FLOW_LOG_ALARM_u struct and a DTO, using the
 * struct's usMask field.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System.Linq.Expressions;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class LogFlowAlarmDTO
    {
        public ushort Mask { get; set; }

        /// <summary>
        /// The mask is copied as the whole ushort, unchanged.
        /// </summary>
        internal static LogFlowAlarmDTO From(FLOW_LOG_ALARM_u pDataStructure)
        {
            return new LogFlowAlarmDTO
            {
                Mask = pDataStructure.usMask
            };
        }

        internal FLOW_LOG_ALARM_u ToStruct()
        {
            return new FLOW_LOG_ALARM_u { usMask = Mask };
        }
    }
}
