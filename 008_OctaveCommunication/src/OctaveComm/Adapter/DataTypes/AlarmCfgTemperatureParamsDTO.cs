/*
 * Maps TEMPERATURE_ALARM_t to a class with new names: counterRead becomes CounterRead, and the
 * event on and off thresholds become ThresholdOn and ThresholdOff.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class AlarmCfgTemperatureParamsDTO
    {
        public UInt16 CounterRead { get; set; }

        /// <summary>
        /// Both thresholds are bytes from 0 to 255. Nothing here checks how ThresholdOn and
        /// ThresholdOff relate to each other.
        /// </summary>
        public byte ThresholdOn { get; set; }

        public byte ThresholdOff { get; set; }

        internal static AlarmCfgTemperatureParamsDTO From(TEMPERATURE_ALARM_t pDataStructure)
        {
            return new AlarmCfgTemperatureParamsDTO
            {
                CounterRead = pDataStructure.counterRead,
                ThresholdOn = pDataStructure.eventThresholdOn,
                ThresholdOff = pDataStructure.eventThresholdOff
            };
        }

        internal TEMPERATURE_ALARM_t ToStruct()
        {
            return new TEMPERATURE_ALARM_t
            {
                counterRead = this.CounterRead,
                eventThresholdOn = this.ThresholdOn,
                eventThresholdOff = this.ThresholdOff
            };
        }
    }
}
