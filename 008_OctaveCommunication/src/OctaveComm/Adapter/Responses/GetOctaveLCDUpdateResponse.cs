/*
 * Holds the OctaveLCDUpdateDTO returned by the meter and reports the GetOctaveLCDUpdate command
 * type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetOctaveLCDUpdateResponse : MeterResponseBase
    {
        public OctaveLCDUpdateDTO OctaveLCDUpdateDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.GetOctaveLCDUpdate;
    }
}
