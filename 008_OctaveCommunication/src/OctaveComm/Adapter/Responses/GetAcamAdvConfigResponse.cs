/*
 * Internal response, visible only inside its assembly, holding an AcamAdvCnfgDTO and reporting
 * AcamAdvConfig, the tag SetAcamAdvancedConfiguration also uses.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    class GetAcamAdvConfigResponse : MeterResponseBase
    {
        public AcamAdvCnfgDTO AcamAdvCnfgDTO { get; set; }

        public override MeterCommandType ResponseType
        {
            get { return MeterCommandType.AcamAdvConfig; }
        }
    }
}
