/*
 * Maps the full PRESSURE_SENSOR_CONFIG struct to an object and back. Scalar settings are copied
 * directly. The low and high alarm blocks go through PressureAlarmDTO, and the alarm enable number
 * becomes an AlarmDef. The array of timed readings goes through PressureSensorRtcParamDTO, which
 * wraps PressureSensorReadingTimeDTO. ToStruct reverses each of these steps.
 */
using ZendeBex.Log;
using System;
using Wrapper = Octave.Communication.OctaveComm.Wrapper;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;
namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class PressureSensorCfgDTO
    {
        public byte Type { get; set; }
        public byte ReadType { get; set; }
        public ushort ReadPeriod { get; set; }
        public byte ValueType { get; set; }
        public UInt32 ActivationQuantity { get; set; }
        public PressureAlarmDTO LowAlarm { get; set; }
        public PressureAlarmDTO HighAlarm { get; set; }
        public AlarmDef AlarmEnable { get; set; }
        public PressureSensorRtcParamDTO PressureSensorRtcParam { get; set; }


        /// <summary>
        /// pressureSensorReadTime must hold at least six entries, since the nested reading-time
        /// conversion indexes slots 0 to 5.
        /// </summary>
        internal static PressureSensorCfgDTO From(PRESSURE_SENSOR_CONFIG pDataStruct)
        {
            return new PressureSensorCfgDTO
            {
                Type = pDataStruct.type,
                ReadType = pDataStruct.readType,
                ReadPeriod = pDataStruct.readMeasPeriod,
                ValueType = pDataStruct.valueType,
                ActivationQuantity = pDataStruct.activationQuantity,
                LowAlarm = PressureAlarmDTO.From(pDataStruct.lowAlarmConfig),
                HighAlarm = PressureAlarmDTO.From(pDataStruct.highAlarmConfig),
                AlarmEnable = (AlarmDef)pDataStruct.alarmEnable,
                PressureSensorRtcParam = PressureSensorRtcParamDTO.From(pDataStruct.pressureSensorReadTime)
            };
        }

        /// <summary>
        /// LowAlarm, HighAlarm and PressureSensorRtcParam must be non-null. The enum is cast
        /// through int to short for alarmEnable.
        /// </summary>
        internal PRESSURE_SENSOR_CONFIG ToStruct()
        {
            return new PRESSURE_SENSOR_CONFIG()
            {
                type = this.Type,
                readType = this.ReadType,
                readMeasPeriod = this.ReadPeriod,
                valueType = this.ValueType,
                activationQuantity = this.ActivationQuantity,
                lowAlarmConfig = this.LowAlarm.ToStruct(),
                highAlarmConfig = this.HighAlarm.ToStruct(),
                alarmEnable =(short) (int)this.AlarmEnable,
                pressureSensorReadTime = this.PressureSensorRtcParam.ToStruct()
            };
        }
    }
}
