/*
 * Groups the four parts of the M-Bus interface (parameters, configuration, mode and pulse
 * settings) and converts them together to and from one ModbusMbusInterfaceDTO. Update replaces
 * every part with new objects built from the DTO's matching sub-DTOs. ToDTO assembles the DTO from
 * each part's ToDTO. The copy constructor copies each part through that part's own copy
 * constructor, so the copy does not share the part objects.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class MbusInterface
    {
        public static MbusInterface From(ModbusMbusInterfaceDTO pMbusInterfaceDTO)
        {
            return new MbusInterface(pMbusInterfaceDTO);
        }

        public MbusInterface(ModbusMbusInterfaceDTO pMbusInterfaceDTO)
        {
            Update(pMbusInterfaceDTO);
        }

        public MbusInterface(MbusInterface pMbusInterface)
        {
            MbusParams = new ModbusMbusParams(pMbusInterface.MbusParams);
            MbusConfig = new MbusConfig(pMbusInterface.MbusConfig);
            MbusMode = new MbusMode(pMbusInterface.MbusMode);
            MbusPulses = new ModbusMbusPulses(pMbusInterface.MbusPulses);
        }

        public ModbusMbusPulses MbusPulses { get; set; }

        public MbusMode MbusMode { get; set; }

        public MbusConfig MbusConfig { get; set; }

        public ModbusMbusParams MbusParams { get; set; }
 
        public ModbusMbusInterfaceDTO ToDTO()
        {
            ModbusMbusInterfaceDTO retVal = new ModbusMbusInterfaceDTO
            {
                ModbusMbusConfig = MbusConfig.ToDTO(),
                ModbusMbusParams = MbusParams.ToDTO(),
                ModbusMbusMode = MbusMode.ToDTO(),
                ModbusMbusPulses = MbusPulses.ToDTO()
            };

            return retVal;
        }

        /// <summary>
        /// MbusConfig and MbusMode resolve here to the types, not to the same-named properties, so
        /// their static From factories run; every sub-DTO is read directly, so none may be null.
        /// </summary>
        public void Update(ModbusMbusInterfaceDTO pModbusMbusInterfaceDTO)
        {
            MbusParams = ModbusMbusParams.From(pModbusMbusInterfaceDTO.ModbusMbusParams);
            MbusConfig = MbusConfig.From(pModbusMbusInterfaceDTO.ModbusMbusConfig);
            MbusMode = MbusMode.From(pModbusMbusInterfaceDTO.ModbusMbusMode);
            MbusPulses = ModbusMbusPulses.From(pModbusMbusInterfaceDTO.ModbusMbusPulses);
        }

        /// <summary>
        /// True only when all four parts match under their own Equals; evaluation stops at the
        /// first mismatch.
        /// </summary>
        public static bool Equals(MbusInterface obj1, MbusInterface obj2)
        {
            return ModbusMbusParams.Equals(obj1.MbusParams, obj2.MbusParams) && MbusConfig.Equals(obj1.MbusConfig, obj2.MbusConfig) && MbusMode.Equals(obj1.MbusMode, obj2.MbusMode) && ModbusMbusPulses.Equals(obj1.MbusPulses, obj2.MbusPulses);
        }

        public static bool NotEquals(MbusInterface obj1, MbusInterface obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}
