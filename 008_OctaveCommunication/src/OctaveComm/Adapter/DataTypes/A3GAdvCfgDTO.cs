/*
 * Two-way mapping between the A3G_ADV_CNFG struct and a class that holds the self-activation
 * switch byte and its float volume value, passed across field for field.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class A3GAdvCfgDTO
    {
        public byte selfActivationOnOff { get; set; }

        public float selfActivationOnOffVol { get; set; }

        internal static A3GAdvCfgDTO From(A3G_ADV_CNFG pDataStructure)
        {
            return new A3GAdvCfgDTO
            {
                selfActivationOnOff = pDataStructure.selfActivationOnOff,
                selfActivationOnOffVol = pDataStructure.selfActivationOnOffVol
            };
        }

        /// <summary>
        /// The spare fields have no DTO property, so any value read from the struct is lost and
        /// zero is written back.
        /// </summary>
        internal A3G_ADV_CNFG ToStruct()
        {
            return new A3G_ADV_CNFG
            {
                selfActivationOnOff = this.selfActivationOnOff,
                selfActivationOnOffVol = this.selfActivationOnOffVol,
                spare1 = 0,
                spare2 = 0
            };
        }
    }
}
