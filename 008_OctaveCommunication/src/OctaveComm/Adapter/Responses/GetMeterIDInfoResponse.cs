/*
 * Holds the DeviceIDDTO read from the meter and reports the MeterIDInfo command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetMeterIDInfoResponse : MeterResponseBase
    {
        public DeviceIDDTO DeviceIDDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.MeterIDInfo;
    }
}
