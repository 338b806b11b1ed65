/*
 * Holds the WmbusInfoDTO read from the meter and reports the GetWmbusInfo command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetWmbusInfoResponse : MeterResponseBase
    {
        public WmbusInfoDTO WmbusInfoDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.GetWmbusInfo;
    }
}
