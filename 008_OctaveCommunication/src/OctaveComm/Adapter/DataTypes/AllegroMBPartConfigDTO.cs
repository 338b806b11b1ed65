/*
 * Converts a native configuration record to and from a DTO, turning the raw alarm-enable number
 * into the AlarmDef type on the way in and back into a number on the way out.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;


namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class AllegroMBPartConfigDTO
    {

        public ushort txIntervalInSeconds;

        public AlarmDef AlarmEnable { get; set; }

        public uint spare1;
        public uint spare2;
        public uint spare3;

        internal static AllegroMBPartConfigDTO From(ALLEGRO_MB_Part_Conf_Type pDataStructure)
        {
            return new AllegroMBPartConfigDTO()
            {
                txIntervalInSeconds = pDataStructure.txIntervalInSeconds,
                AlarmEnable = (AlarmDef)(pDataStructure.uAlarmEnable),
                spare1 = pDataStructure.spare1,
                spare2 = pDataStructure.spare2,
                spare3 = pDataStructure.spare3,
            };
        }

        /// <summary>
        /// The alarm flags are narrowed to ushort, so only values that fit in 16 bits survive a
        /// round trip unchanged.
        /// </summary>
        internal ALLEGRO_MB_Part_Conf_Type ToStruct()
        {
            return new ALLEGRO_MB_Part_Conf_Type()
            {
                spare1 = this.spare1,
                spare2 = this.spare2,
                spare3 = this.spare3,
                txIntervalInSeconds = this.txIntervalInSeconds,
                uAlarmEnable = (ushort)AlarmEnable,
            };
        }
    }
}
