/*
 * Converts an extended native debug record into a DTO by nesting DebugParamsDTO and copying the
 * volumes, alarm flags and a timestamp from the measure status.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class DebugExtParamsDTO
    {
        public DebugParamsDTO DebugParams { get; set; }
        /// <summary>
        /// The setter is private, so only From assigns this value.
        /// </summary>
        public DateTime StampDateTime { get; private set; }
        public double PositiveVolume { get; set; }
        public double NegativeVolume { get; set; }
        public AlarmDef AlarmsEnable { get; set; }
        internal static DebugExtParamsDTO From(DEBUG_EXT_PARAMS pDataStructure)
        {
            DebugExtParamsDTO debugExtParamsDTO = new DebugExtParamsDTO()
            {
                DebugParams = DebugParamsDTO.From(pDataStructure.DebugParams),
                PositiveVolume = pDataStructure.MeasureStatus.PositiveVolume,
                NegativeVolume = pDataStructure.MeasureStatus.NegativeVolume,
                AlarmsEnable = (AlarmDef)pDataStructure.MeasureStatus.ActiveAlarms
            };
            // The RTC year is added to 2000 and the seconds are set to zero. A field outside
            // DateTime's range, such as a month of 0 or a day past the month's end, throws
            // ArgumentOutOfRangeException. That exception is replaced by the fixed fallback below,
            // so From still returns a value.
            try
            {
               debugExtParamsDTO.StampDateTime = new DateTime(
                    pDataStructure.MeasureStatus.EventTimeStamp.bRTCYear + 2000,
                    pDataStructure.MeasureStatus.EventTimeStamp.bRTCMonth,
                    pDataStructure.MeasureStatus.EventTimeStamp.bRTCDate,
                    pDataStructure.MeasureStatus.EventTimeStamp.bRTCHours,
                    pDataStructure.MeasureStatus.EventTimeStamp.bRTCMinutes,
                    0);
            }
            catch (ArgumentOutOfRangeException)
            {
                debugExtParamsDTO.StampDateTime = new DateTime(2000, 1, 1, 0, 0, 0);
            }

            return debugExtParamsDTO;
        }
    }
}
