/*
 * Holds the SonataLCDUpdateDTO returned by the meter and reports the GetSonataLCDUpdate command
 * type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetSonataLCDUpdateResponse : MeterResponseBase
    {
        public SonataLCDUpdateDTO SonataLCDUpdateDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.GetSonataLCDUpdate;
    }
}
