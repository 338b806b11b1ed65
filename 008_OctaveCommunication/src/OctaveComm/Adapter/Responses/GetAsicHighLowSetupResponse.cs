/*
 * Holds an ASIC high/low setup in AsicHighLowSetupDTO and always reports AsicHighLowSetup, the tag
 * SetAsicHighLowSetup also returns.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetAsicHighLowSetupResponse : MeterResponseBase
    {
        public AsicHighLowSetupDTO AsicHighLowSetupDTO { get; set; }

        public override MeterCommandType ResponseType
        {
            get { return MeterCommandType.AsicHighLowSetup; }
        }
    }
}
