/*
 * Holds a ModbusMbusInterfaceDTO, exposed as ModbusInterfaceDTO, and reports the ModbusInterface
 * command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetModbusInterfaceResponse : MeterResponseBase
    {
        public ModbusMbusInterfaceDTO ModbusInterfaceDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.ModbusInterface;
    }
}
