/*
 * Holds a ModbusMbusInterfaceDTO, exposed as MbusInterfaceDTO, and reports the MbusInterface
 * command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetMbusInterfaceResponse : MeterResponseBase
    {
        public ModbusMbusInterfaceDTO MbusInterfaceDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.MbusInterface;
    }
}
