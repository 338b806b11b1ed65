/*
 * Converts the ALARM_OVER_PULSE array of pulse alarm settings into a list of AlarmPulseCnfgDTO and
 * back, keeping the element order.
 */
using System.Collections.Generic;
using System.Linq;

using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class AlarmOverPulseDTO
    {
        public List<AlarmPulseCnfgDTO> AlarmOverPulse { get; set; }

        internal static AlarmOverPulseDTO From(ALARM_OVER_PULSE pDataStructure)
        {
            return new AlarmOverPulseDTO
            {
                AlarmOverPulse = pDataStructure.AlarmOverPulse.Select(AlarmPulseCnfgDTO.From).ToList()
            };
        }

        /// <summary>
        /// The array gets exactly as many entries as the list holds, with no padding or trimming. A
        /// null list makes Select throw ArgumentNullException.
        /// </summary>
        internal ALARM_OVER_PULSE ToStruct()
        {
            return new ALARM_OVER_PULSE
            {
                AlarmOverPulse = this.AlarmOverPulse.Select(p => p.ToStruct()).ToArray()
            };
        }
    }
}
