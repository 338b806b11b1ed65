/*
 * Holds an RTCDateTimeDTO, exposed as RtcDateTimeDTO, and reports the RTCDataTime command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetRTCDataTimeResponse : MeterResponseBase
    {
        public RTCDateTimeDTO RtcDateTimeDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.RTCDataTime;
    }
}
