/*
 * Copies the single out-pulses byte of MODBUS_MBUS_MODE into UCHOutPulses and back, with no checks
 * in either direction. It is the mode part of ModbusMbusInterfaceDTO.
 */
using ZendeBex.Log;
using Wrapper = Octave.Communication.OctaveComm.Wrapper;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
	public class ModbusMbusModeDTO
	{
        public byte UCHOutPulses { get; set; }


        public ModbusMbusModeDTO()
        {

        }
        internal static ModbusMbusModeDTO From(MODBUS_MBUS_MODE pDataStructure)
        {
            var  t = new ModbusMbusModeDTO
            {
                UCHOutPulses = pDataStructure.uchOutPulses
            };

            return t;
        }

        internal MODBUS_MBUS_MODE ToStruct()
        {
            var t = new MODBUS_MBUS_MODE
            {
                uchOutPulses = UCHOutPulses
            };
            

            return t;
        }
    }
}
