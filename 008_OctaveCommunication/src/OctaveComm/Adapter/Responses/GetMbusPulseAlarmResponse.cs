/*
 * Holds the AlarmPulseCnfgDTO returned by the meter and reports the MbusPulseAlarm command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetMbusPulseAlarmResponse : MeterResponseBase
    {
        public AlarmPulseCnfgDTO AlarmPulseCnfgDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.MbusPulseAlarm;
    }
}
