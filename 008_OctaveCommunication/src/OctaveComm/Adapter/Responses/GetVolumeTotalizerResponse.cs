/*
 * Holds the VolumeTotalizerDTO returned by the meter and reports the GetVolumeTotalizer command
 * type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetVolumeTotalizerResponse : MeterResponseBase
    {
        public VolumeTotalizerDTO VolumeTotalizerDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.GetVolumeTotalizer;
    }
}
