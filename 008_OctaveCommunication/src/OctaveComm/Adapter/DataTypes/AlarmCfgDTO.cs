/*
 * Gathers the advanced alarm settings of ALARM_ADV_CNFG into one object. The four flow alarms
 * (leakage, pipe burst, reverse, dry) share AlarmCfgFlowAlarmDTO, while tamper, temperature and
 * measurement-fail-percentage each have their own DTO. From and ToStruct hand each part to its DTO
 * and copy AlarmActivationQuantity directly.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class AlarmCfgDTO
    {
        public AlarmCfgFlowAlarmDTO LeakageEvent { get; set; }

        public AlarmCfgFlowAlarmDTO PipeBurstEvent { get; set; }

        public AlarmCfgFlowAlarmDTO ReverseEvent { get; set; }

        public AlarmCfgFlowAlarmDTO DryEvent { get; set; }

        public AlarmCfgTamperParamsDTO TamperEvent { get; set; }

        public AlarmCfgTemperatureParamsDTO TemperatureEvent { get; set; }

        /// <summary>
        /// Stored in the struct as sMfpEvent. It is the only nested member whose name changes
        /// beyond dropping the leading s.
        /// </summary>
        public AlarmCfgMeasurementFailPercentageDTO MeasurementFailPercentageEvent { get; set; }

        public uint AlarmActivationQuantity { get; set; }

        internal static AlarmCfgDTO From(ALARM_ADV_CNFG pDataStruct)
        {
            return new AlarmCfgDTO
            {
                LeakageEvent = AlarmCfgFlowAlarmDTO.From(pDataStruct.sLeakageEvent),
                PipeBurstEvent = AlarmCfgFlowAlarmDTO.From(pDataStruct.sPipeBurstEvent),
                ReverseEvent = AlarmCfgFlowAlarmDTO.From(pDataStruct.sReverseEvent),
                DryEvent = AlarmCfgFlowAlarmDTO.From(pDataStruct.sDryEvent),
                TamperEvent = AlarmCfgTamperParamsDTO.From(pDataStruct.sTamperEvent),
                TemperatureEvent = AlarmCfgTemperatureParamsDTO.From(pDataStruct.sTemperatureEvent),
                AlarmActivationQuantity = pDataStruct.AlarmActivationQuantity,
                MeasurementFailPercentageEvent = AlarmCfgMeasurementFailPercentageDTO.From(pDataStruct.sMfpEvent)
            };
        }
        /// <summary>
        /// All seven nested DTOs must be set first. A null member throws NullReferenceException,
        /// and no partial struct is returned.
        /// </summary>
        internal ALARM_ADV_CNFG ToStruct()
        {
            return new ALARM_ADV_CNFG
            {
                sLeakageEvent = LeakageEvent.ToStruct(),
                sPipeBurstEvent = PipeBurstEvent.ToStruct(),
                sReverseEvent = ReverseEvent.ToStruct(),
                sDryEvent = DryEvent.ToStruct(),
                sTamperEvent = TamperEvent.ToStruct(),
                sTemperatureEvent = TemperatureEvent.ToStruct(),
                sMfpEvent = MeasurementFailPercentageEvent.ToStruct(),
                AlarmActivationQuantity = this.AlarmActivationQuantity
            };
        }
    }
}
