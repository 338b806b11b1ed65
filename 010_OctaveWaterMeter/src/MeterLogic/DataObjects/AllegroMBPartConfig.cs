/*
 * Holds the Allegro MB part settings (transmit interval, alarm enable values and three spares) and
 * maps them to and from AllegroMBPartConfigDTO. It also provides a copy constructor and a
 * field-by-field comparison.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Defines the <see cref="AllegroMBPartConfig" />
    /// </summary>
    public class AllegroMBPartConfig
    {
        /// <summary>
        /// uAlarmEnable is separate from the AlarmEnable property. From does not set it, so it
        /// stays 0 on objects built from a DTO.
        /// </summary>
        public ushort txIntervalInSeconds, uAlarmEnable;
        public uint spare1, spare2, spare3;

        /// <summary>
        /// The AlarmDef value that crosses to and from the DTO and the INI "Alarms" key.
        /// </summary>
        public AlarmDef AlarmEnable { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AllegroMBPartConfig"/> class.
        /// </summary>
        public AllegroMBPartConfig() { }

        /// <summary>
        /// Copies all fields, including AlarmEnable.
        /// </summary>
        public AllegroMBPartConfig(AllegroMBPartConfig allegroMBPartConfig)
        {
            this.txIntervalInSeconds = allegroMBPartConfig.txIntervalInSeconds;
            this.AlarmEnable = allegroMBPartConfig.AlarmEnable;
            this.uAlarmEnable = allegroMBPartConfig.uAlarmEnable;
            this.spare1 = allegroMBPartConfig.spare1;
            this.spare2 = allegroMBPartConfig.spare2;
            this.spare3 = allegroMBPartConfig.spare3;
        }

        /// <summary>
        /// AlarmEnable is assigned without a cast, since the DTO field already has the AlarmDef
        /// type.
        /// </summary>
        public static AllegroMBPartConfig From(AllegroMBPartConfigDTO allegroConfigTypeDTO)
        {
            return new AllegroMBPartConfig()
            {
                spare1 = allegroConfigTypeDTO.spare1,
                spare2 = allegroConfigTypeDTO.spare2,
                spare3 = allegroConfigTypeDTO.spare3,
                txIntervalInSeconds = allegroConfigTypeDTO.txIntervalInSeconds,
                AlarmEnable = allegroConfigTypeDTO.AlarmEnable
            };
        }

        /// <summary>
        /// Carries every field except uAlarmEnable.
        /// </summary>
        public AllegroMBPartConfigDTO ToDTO()
        {
            return new AllegroMBPartConfigDTO() 
            { 
                spare1 = spare1, 
                spare2 = spare2,
                spare3 = spare3,
                txIntervalInSeconds = txIntervalInSeconds,
                AlarmEnable = AlarmEnable
            };
        }

        /// <summary>
        /// Compares uAlarmEnable and AlarmEnable, so differing alarm flags make configs unequal.
        /// </summary>
        public static bool Equals(AllegroMBPartConfig obj1, AllegroMBPartConfig obj2)
        {
            return
                obj1.spare1 == obj2.spare1 &&
                obj1.spare2 == obj2.spare2 &&
                obj1.spare3 == obj2.spare3 &&
                obj1.txIntervalInSeconds == obj2.txIntervalInSeconds &&
                obj1.uAlarmEnable == obj2.uAlarmEnable &&
                obj1.AlarmEnable == obj2.AlarmEnable;
        }

        public static bool NotEquals(AllegroMBPartConfig obj1, AllegroMBPartConfig obj2)
        {
            return !Equals(obj1, obj2);
        }
    }

}
