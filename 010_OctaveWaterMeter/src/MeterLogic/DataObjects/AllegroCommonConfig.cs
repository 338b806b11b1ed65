/*
 * Holds the Allegro settings for resolution factor, display resolution and unit, self-activation,
 * operation mode and three spare values. It maps them field for field to and from
 * AllegroCommonConfigDTO. The copy constructor, From, ToDTO and Equals all handle the same eight
 * members, so nothing is lost or ignored when a value passes between these paths.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Defines the <see cref="AllegroCommonConfig" />
    /// </summary>
    public class AllegroCommonConfig
    {
        /// <summary>
        /// Travels to the DTO as the amr_factor byte.
        /// </summary>
        public AllegroResolutionDisplay AllegroResolution { get; set; }
        /// <summary>
        /// A raw byte with no enum; AllegroConfiguration reads it from INI as a plain byte.
        /// </summary>
        public byte DisplayResolution;
        public byte spare3;
        public byte SelfActivationOnOff;
        public byte operationMode;
        public uint spare1;
        public uint spare2;
        /// <summary>
        /// Sent to the DTO as the DisplayUnits byte.
        /// </summary>
        public DisplayUnit DisplayUnit;

        /// <summary>
        /// Initializes a new instance of the <see cref="AllegroCommonConfig"/> class.
        /// </summary>
        public AllegroCommonConfig() { }

        /// <summary>
        /// Value copy; every member is a value type, so the copy shares nothing with the source.
        /// </summary>
        public AllegroCommonConfig(AllegroCommonConfig alegroCommonConfig)
        {
            this.DisplayResolution = alegroCommonConfig.DisplayResolution;
            this.SelfActivationOnOff = alegroCommonConfig.SelfActivationOnOff;
            this.operationMode = alegroCommonConfig.operationMode;
            this.spare1 = alegroCommonConfig.spare1;
            this.spare2 = alegroCommonConfig.spare2;
            this.spare3 = alegroCommonConfig.spare3;
            this.AllegroResolution = alegroCommonConfig.AllegroResolution;
            this.DisplayUnit = alegroCommonConfig.DisplayUnit;
        }

        /// <summary>
        /// Every field is read, including spares, operation mode and self-activation,
        /// so ToDTO on the result sends back the same values.
        /// </summary>
        public static AllegroCommonConfig From(AllegroCommonConfigDTO allegroConfigTypeDTO)
        {
            // The amr_factor and DisplayUnits bytes are cast to their enums without validation.
            // This differs from AllegroConfiguration.FromSectionData, which checks Enum.IsDefined
            // before assigning.
            return new AllegroCommonConfig()
            {
                AllegroResolution = (AllegroResolutionDisplay)allegroConfigTypeDTO.amr_factor,
                DisplayUnit = (DisplayUnit)allegroConfigTypeDTO.DisplayUnits,
                DisplayResolution = allegroConfigTypeDTO.DisplayResolution,
                operationMode = allegroConfigTypeDTO.operationMode,
                SelfActivationOnOff = allegroConfigTypeDTO.SelfActivationOnOff,
                spare1 = allegroConfigTypeDTO.spare1,
                spare2 = allegroConfigTypeDTO.spare2,
                spare3 = allegroConfigTypeDTO.spare3,
            };
        }

        public AllegroCommonConfigDTO ToDTO()
        {
            // Both enums are narrowed to byte, the width the DTO fields use.
            return new AllegroCommonConfigDTO() { 
                amr_factor     = (byte)this.AllegroResolution,
                DisplayResolution = this.DisplayResolution,
                DisplayUnits = (byte)this.DisplayUnit,
                operationMode = this.operationMode,
                SelfActivationOnOff = this.SelfActivationOnOff,
                spare1 = this.spare1,
                spare2 = this.spare2,
                spare3 = this.spare3,    
            };
        }
        /// <summary>
        /// All fields are compared, including AllegroResolution.
        /// </summary>
        public static bool Equals(AllegroCommonConfig obj1, AllegroCommonConfig obj2)
        {
            return
                obj1.AllegroResolution == obj2.AllegroResolution &&
                obj1.DisplayResolution == obj2.DisplayResolution &&
                obj1.DisplayUnit == obj2.DisplayUnit &&
                obj1.operationMode == obj2.operationMode &&
                obj1.SelfActivationOnOff == obj2.SelfActivationOnOff &&
                obj1.spare1 == obj2.spare1 &&
                obj1.spare2 == obj2.spare2 &&
                obj1.spare3 == obj2.spare3;
        }

        public static bool NotEquals(AllegroCommonConfig obj1, AllegroCommonConfig obj2)
        {
            return !Equals(obj1, obj2);
        }
    }

}
