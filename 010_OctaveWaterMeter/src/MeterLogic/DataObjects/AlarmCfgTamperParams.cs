/*
 * Holds tamper alarm parameters, three unsigned 16-bit values, and converts them to and from
 * AlarmCfgTamperParamsDTO. The DTO constructor and From fill the fields through Update, while
 * ToDTO maps them back, so both methods must list the same fields.
 */
using System;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class AlarmCfgTamperParams
    {

        public static AlarmCfgTamperParams From(AlarmCfgTamperParamsDTO pAlarmCfgDTO)
        {
            return new AlarmCfgTamperParams(pAlarmCfgDTO);
        }

        public AlarmCfgTamperParams(AlarmCfgTamperParamsDTO pAlarmCfgDTO)
        {
            Update(pAlarmCfgDTO);
        }

        public AlarmCfgTamperParams(AlarmCfgTamperParams pAlarmCfg)
        {
            ThresholdAngle = pAlarmCfg.ThresholdAngle;
            VolumeLevel = pAlarmCfg.VolumeLevel;
            DetectTime = pAlarmCfg.DetectTime;
        }

        /// <summary>
        /// Compares the three parameters field by field; null arguments are not handled and throw
        /// when their properties are read.
        /// </summary>
        public static bool Equals(AlarmCfgTamperParams obj1, AlarmCfgTamperParams obj2)
        {
            return (obj1.ThresholdAngle == obj2.ThresholdAngle) &&
                    (obj1.VolumeLevel == obj2.VolumeLevel) &&
                    (obj1.DetectTime == obj2.DetectTime);
        }

        /// <summary>
        /// Resolves to the typed Equals above rather than object.Equals, because overload
        /// resolution prefers the method declared on this class when both arguments are
        /// AlarmCfgTamperParams.
        /// </summary>
        public static bool NotEquals(AlarmCfgTamperParams obj1, AlarmCfgTamperParams obj2)
        {
            return !(Equals(obj1, obj2));
        }
        
        public UInt16 ThresholdAngle { get; set; }
        public UInt16 VolumeLevel { get; set; }
        public UInt16 DetectTime { get; set; }

        public AlarmCfgTamperParamsDTO ToDTO()
        {
            return new AlarmCfgTamperParamsDTO()
            {
                usThresholdAngle = ThresholdAngle,
                usVolumeLevel = VolumeLevel,
                usDetectTime = DetectTime
            };
        }

        public void Update(AlarmCfgTamperParamsDTO pAlarmCfgDTO)
        {
            ThresholdAngle = pAlarmCfgDTO.usThresholdAngle;
            VolumeLevel = pAlarmCfgDTO.usVolumeLevel;
            DetectTime = pAlarmCfgDTO.usDetectTime;
        }

    }
}
