/*
 * Groups the four parts of the Modbus interface (parameters, configuration, mode and pulse
 * settings) and moves them as a whole to and from a ModbusMbusInterfaceDTO, the same DTO type the
 * M-Bus side uses. Update swaps in new part objects built from the DTO's sub-DTOs. ToDTO rebuilds
 * the DTO from each part's ToDTO. The copy constructor copies each part through that part's own
 * copy constructor, so the two instances do not share the part objects.
 */
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.MeterLogic.Converters;
using System;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class ModbusInterface
    {
        public static ModbusInterface From(ModbusMbusInterfaceDTO pModbusInterfaceDTO)
        {
            return new ModbusInterface(pModbusInterfaceDTO);
        }

        public ModbusInterface(ModbusMbusInterfaceDTO pModbusInterfaceDTO)
        {
            Update(pModbusInterfaceDTO);
        }

        public ModbusInterface(ModbusInterface pModbusInterface)
        {
            ModbusParams = new ModbusMbusParams(pModbusInterface.ModbusParams);
            ModbusConfig = new ModbusConfig(pModbusInterface.ModbusConfig);
            ModbusMode = new ModbusMode(pModbusInterface.ModbusMode);
            ModbusPulses = new ModbusMbusPulses(pModbusInterface.ModbusPulses);
        }

        public ModbusMbusPulses ModbusPulses { get; set; }

        public ModbusMode ModbusMode { get; set; }

        public ModbusConfig ModbusConfig { get; set; }

        public ModbusMbusParams ModbusParams { get; set; }
 
        public ModbusMbusInterfaceDTO ToDTO()
        {
            ModbusMbusInterfaceDTO retVal = new ModbusMbusInterfaceDTO
            {
                ModbusMbusConfig = ModbusConfig.ToDTO(),
                ModbusMbusParams = ModbusParams.ToDTO(),
                ModbusMbusMode = ModbusMode.ToDTO(),
                ModbusMbusPulses = ModbusPulses.ToDTO()
            };

            return retVal;
        }

        /// <summary>
        /// ModbusConfig and ModbusMode resolve here to the types rather than to the same-named
        /// properties, so their static From factories are called.
        /// </summary>
        public void Update(ModbusMbusInterfaceDTO pModbusInterfaceDTO)
        {
            ModbusParams = ModbusMbusParams.From(pModbusInterfaceDTO.ModbusMbusParams);
            ModbusConfig = ModbusConfig.From(pModbusInterfaceDTO.ModbusMbusConfig);
            ModbusMode = ModbusMode.From(pModbusInterfaceDTO.ModbusMbusMode);
            ModbusPulses = ModbusMbusPulses.From(pModbusInterfaceDTO.ModbusMbusPulses);
        }

        /// <summary>
        /// Compares part by part with each part's own Equals and stops at the first difference;
        /// both arguments and their parts are read directly, so none may be null.
        /// </summary>
        public static bool Equals(ModbusInterface obj1, ModbusInterface obj2)
        {
            return ModbusMbusParams.Equals(obj1.ModbusParams, obj2.ModbusParams) && ModbusConfig.Equals(obj1.ModbusConfig, obj2.ModbusConfig) && ModbusMode.Equals(obj1.ModbusMode, obj2.ModbusMode) && ModbusMbusPulses.Equals(obj1.ModbusPulses, obj2.ModbusPulses);
        }

        public static bool NotEquals(ModbusInterface obj1, ModbusInterface obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}
