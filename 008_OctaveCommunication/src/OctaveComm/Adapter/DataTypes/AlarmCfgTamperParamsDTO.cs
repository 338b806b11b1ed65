/*
 * Maps the three tamper alarm settings of TAMPER_ALARM_ADV_PARAMS (threshold angle, volume level,
 * detection time) to a class and back. Each stays an unsigned 16-bit value from 0 to 65535, with
 * no unit conversion or range check.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class AlarmCfgTamperParamsDTO
    {
        public UInt16 usThresholdAngle { get; set; }
        public UInt16 usVolumeLevel { get; set; }
        public UInt16 usDetectTime { get; set; }

        internal static AlarmCfgTamperParamsDTO From(TAMPER_ALARM_ADV_PARAMS pDataStructure)
        {
            return new AlarmCfgTamperParamsDTO
            {
                usThresholdAngle = pDataStructure.usThresholdAngle,
                usVolumeLevel = pDataStructure.usVolumeLevel,
                usDetectTime = pDataStructure.usDetectTime
            };
        }

        internal TAMPER_ALARM_ADV_PARAMS ToStruct()
        {
            return new TAMPER_ALARM_ADV_PARAMS
            {
                usThresholdAngle = usThresholdAngle,
                usVolumeLevel = usVolumeLevel,
                usDetectTime = usDetectTime
            };
        }
    }
}
