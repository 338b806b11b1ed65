/*
 * Holds the MbusAdvancedCnfgDTO returned by the meter and reports the MbusAdvConfiguration command
 * type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetMbusAdvConfigResponse : MeterResponseBase
    {
        public MbusAdvancedCnfgDTO MbusAdvancedCnfgDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.MbusAdvConfiguration;
    }
}
