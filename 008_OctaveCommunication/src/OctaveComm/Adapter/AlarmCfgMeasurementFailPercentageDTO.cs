/*
 * Moves the ON and OFF event thresholds between the interop struct MFP_ALARM_ADV_PARAMS and a
 * public object, copying each field across in either direction so callers never touch the struct
 * directly.
 */
namespace Octave.Communication.OctaveComm.Adapter
{
    using Octave.Communication.OctaveComm.Wrapper.Structs;
    public class AlarmCfgMeasurementFailPercentageDTO
    {
        public uint EventThresholdON { get; set; }

        public uint EventThresholdOFF { get; set; }

        /// <summary>
        /// Copies the two thresholds field by field from the struct; ToStruct performs the reverse
        /// copy.
        /// </summary>
        internal static AlarmCfgMeasurementFailPercentageDTO From(MFP_ALARM_ADV_PARAMS pDataStructure)
        {
            return new AlarmCfgMeasurementFailPercentageDTO
            {
                EventThresholdON = pDataStructure.eventThresholdON,
                EventThresholdOFF = pDataStructure.eventThresholdOFF,
            };
        }

        internal MFP_ALARM_ADV_PARAMS ToStruct()
        {
            return new MFP_ALARM_ADV_PARAMS
            {
                eventThresholdOFF = EventThresholdOFF,
                eventThresholdON = EventThresholdON,
            };
        }
    }
}
