/*
 * Holds an AlarmOverPulseDTO returned by the meter and reports the AlarmOverPulse command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetAlarmOverPulseResponse : MeterResponseBase
    {
        public AlarmOverPulseDTO AlarmOverPulseDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.AlarmOverPulse;
    }
}
