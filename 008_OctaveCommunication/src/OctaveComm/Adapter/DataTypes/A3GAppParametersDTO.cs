/*
 * Converts A3G_APP_PARAM to and from a class. The raw ushort alarm mask becomes the AlarmDef enum
 * on the way in and goes back to ushort on the way out, while the three byte settings pass through
 * unchanged.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class A3GAppParametersDTO
    {
        public AlarmDef eAlarmEnable { get; set; }

        public byte a3GActivation { get; set; }

        public byte a3GTxCounter { get; set; }

        public byte a3GDispUnits { get; set; }

        /// <summary>
        /// The cast to AlarmDef does not check the value, so a number with no named AlarmDef member
        /// is kept as it is and survives a round trip through ToStruct.
        /// </summary>
        internal static A3GAppParametersDTO From(A3G_APP_PARAM pDataStructure)
        {
            return new A3GAppParametersDTO
            {
                eAlarmEnable = (AlarmDef)pDataStructure.uAlarmEnable,
                a3GActivation = pDataStructure.a3G_Activation,
                a3GDispUnits = pDataStructure.a3G_DispUnits,
                a3GTxCounter = pDataStructure.a3G_TxCounter
            };
        }

        internal A3G_APP_PARAM ToStruct()
        {
            return new A3G_APP_PARAM
            {
                uAlarmEnable = (ushort)eAlarmEnable,
                a3G_Activation = a3GActivation,
                a3G_DispUnits = this.a3GDispUnits,
                a3G_TxCounter = this.a3GTxCounter
            };
        }
    }
}
