/*
 * Groups the four parts of a MODBUS_MBUS_INTERFACE struct (mode, configuration, pulses and
 * parameters), each handled by its own DTO. From and ToStruct only delegate to those DTOs' From
 * and ToStruct, so all field-level conversion lives in them.
 */
using ZendeBex.Log;
using Wrapper = Octave.Communication.OctaveComm.Wrapper;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class ModbusMbusInterfaceDTO
    {
        public ModbusMbusPulsesDTO ModbusMbusPulses { get; set; }
        
        public ModbusMbusModeDTO ModbusMbusMode { get; set; }
        
        public ModbusMbusConfigurationDTO ModbusMbusConfig { get; set; }

        public ModbusMbusParametersDTO ModbusMbusParams { get; set; }

        public ModbusMbusInterfaceDTO()
        {

        }

        internal static ModbusMbusInterfaceDTO From(MODBUS_MBUS_INTERFACE pDataStruct)
        {
            return new ModbusMbusInterfaceDTO()
            {
                ModbusMbusMode = ModbusMbusModeDTO.From(pDataStruct.Module_Mode),
                ModbusMbusConfig = ModbusMbusConfigurationDTO.From(pDataStruct.GUI_Module_Config),
                ModbusMbusPulses = ModbusMbusPulsesDTO.From(pDataStruct.Module_Pulses),
                ModbusMbusParams = ModbusMbusParametersDTO.From(pDataStruct.Module_Param),
            };
        }

        /// <summary>
        /// All four properties must be non-null, or the first null one throws a
        /// NullReferenceException. An object created with the parameterless constructor has none of
        /// them set.
        /// </summary>
        internal MODBUS_MBUS_INTERFACE ToStruct()
        {
            return new MODBUS_MBUS_INTERFACE()
            {
                Module_Mode = ModbusMbusMode.ToStruct(),
                GUI_Module_Config = ModbusMbusConfig.ToStruct(),
                Module_Param = ModbusMbusParams.ToStruct(),
                Module_Pulses = ModbusMbusPulses.ToStruct()
            };
        }
    }
}
