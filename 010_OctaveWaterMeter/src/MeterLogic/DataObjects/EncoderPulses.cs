using System;
using System.Globalization;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Encoder pulses data.
    /// </summary>
    public class EncoderPulses : IConfigurationSupport
    {
        /// <summary>
        /// Encoder pulses config file section name.
        /// </summary>
        public const string ConfigName = "Comm_Encoder_Pulses";

        #region Config File Field Names

        /// <summary>
        /// Config file encoder pulse pulse resolution field name.
        /// </summary>
        public const string ResolutionFieldName = "Resolution";

        /// <summary>
        /// Config file encoder pulse pulse mode field name.
        /// </summary>
        public const string UchEncoderPulseModeFieldName = "PulseMode";

        /// <summary>
        /// Config file encoder pulse protocol field name.
        /// </summary>
        public const string UchUnitFieldName = "Unit";

        /// <summary>
        /// Config file encoder pulse width field name.
        /// </summary>
        public const string UshPulseWidthFieldName = "PulseWidth";

        #endregion

        /// <summary>
        /// Constructor from encoder pulse object.
        /// </summary>
        /// <param name="pEncoderPulses"> The encoder pulse object to copy. </param>
        public EncoderPulses(EncoderPulses pEncoderPulses)
        {
            // Copies field by field; all four members are value types, so the copy shares nothing
            // with the source.
            Resolution = pEncoderPulses.Resolution;
            UchEncoderPulseMode = pEncoderPulses.UchEncoderPulseMode;
            UchUnit = pEncoderPulses.UchUnit;
            UshPulseWidth = pEncoderPulses.UshPulseWidth;
        }

        /// <summary>
        /// Hide the constructor so that there is no constructor other than a copy constructor.
        /// </summary>
        private EncoderPulses() {}

        /// <summary>
        /// Creates a encoder pulse object from an existing encoder pulse DTO object. 
        /// (object created in the Communication project by receiving a response from the MTR).
        /// </summary>
        /// <param name="pEncoderPulsesDTO"> The encoder pulse DTO object. </param>
        public static EncoderPulses From(EncoderPulsesDTO pEncoderPulsesDTO)
        {
            // Casts from the transfer object are unchecked: a byte or ushort with no matching enum
            // member is kept as a raw number, unlike FromSectionData, which rejects such values.
            return new EncoderPulses
            {
                Resolution = (Resolution) pEncoderPulsesDTO.Resolution,
                UchEncoderPulseMode = (ModulePulseMode) pEncoderPulsesDTO.UchPulseMode,
                UchUnit = (ModulVolumeUnit) pEncoderPulsesDTO.UchUnit,
                UshPulseWidth = pEncoderPulsesDTO.UshPulseWidth
            };
        }

        #region Public Properties

        public ModulePulseMode UchEncoderPulseMode { get; set; }

        public Resolution Resolution { get; set; }

        public ModulVolumeUnit UchUnit { get; set; }

        public ushort UshPulseWidth { get; set; }
        #endregion

        #region Interface Impelentation - IConfigurationSupport
        /// <summary>
        /// Converts a <see cref="EncoderPulses"/> object to SectionData object,
        /// which is the type the IniParser uses to hold sectioned data section.
        /// </summary>
        /// <returns> A SectionData equivalent to the calling object values. </returns>
        public SectionData ToSectionData()
        {
            SectionData sectionData = new SectionData(ConfigName);
            // Convert.ChangeType with the enum's own type code yields the underlying integer, so
            // the INI holds the number, not the member name.
            var tmpUint = Convert.ChangeType(UchEncoderPulseMode, UchEncoderPulseMode.GetTypeCode());
            
            // ChangeType on a boxed enum value does not return null here, so in practice the key
            // is always written.
            if (tmpUint != null)
            {
                sectionData.Keys.AddKey(UchEncoderPulseModeFieldName, tmpUint.ToString());
            }
         
            // Invariant culture keeps the number free of locale group separators so
            // UInt16.TryParse can read it back.
            sectionData.Keys.AddKey(UshPulseWidthFieldName, UshPulseWidth.ToString(CultureInfo.InvariantCulture));

            tmpUint = Convert.ChangeType(UchUnit, UchUnit.GetTypeCode());
            
            if (tmpUint != null)
            {
                sectionData.Keys.AddKey(UchUnitFieldName, tmpUint.ToString());
            }

            // Resolution is written last; key order only affects the file layout, since reading
            // looks keys up by name.
            tmpUint = Convert.ChangeType(Resolution, Resolution.GetTypeCode());

            if (tmpUint != null)
            {
                sectionData.Keys.AddKey(ResolutionFieldName, tmpUint.ToString());
            }

            return sectionData;
        }

        /// <summary>
        /// Sets the object values from a SectionData object.
        /// </summary>
        /// <param name="pSectionData"> A SectionData equivalent to the calling object values. </param>
        public void FromSectionData(SectionData pSectionData)
        {
            int tmpInteger;
            ushort tmpUshort;

            // A missing key, text that is not a number, or a number outside the enum leaves the
            // current value unchanged, so a partial section only overrides what it names.
            if (pSectionData.Keys[UchEncoderPulseModeFieldName] != null &&
                Int32.TryParse(pSectionData.Keys[UchEncoderPulseModeFieldName], out tmpInteger))
            {
                if (Enum.IsDefined(typeof(ModulePulseMode), tmpInteger))
                {
                    UchEncoderPulseMode = (ModulePulseMode)tmpInteger;
                }
                // else - asked to assign an invalid value - ignore
            }

            // Values outside 0..65535 or negative fail UInt16.TryParse and are ignored.
            if (pSectionData.Keys[UshPulseWidthFieldName] != null &&
                UInt16.TryParse(pSectionData.Keys[UshPulseWidthFieldName], out tmpUshort))
            {
                UshPulseWidth = tmpUshort;
            }

            if (pSectionData.Keys[UchUnitFieldName] != null &&
                Int32.TryParse(pSectionData.Keys[UchUnitFieldName], out tmpInteger))
            {
                if (Enum.IsDefined(typeof(ModulVolumeUnit), tmpInteger))
                {
                    UchUnit = (ModulVolumeUnit)tmpInteger;
                }
                // else - asked to assign an invalid value - ignore
            }

            if (pSectionData.Keys[ResolutionFieldName] != null &&
                Int32.TryParse(pSectionData.Keys[ResolutionFieldName], out tmpInteger))
            {
                if (Enum.IsDefined(typeof(Resolution), tmpInteger))
                {
                    Resolution = (Resolution)tmpInteger;
                }
                // else - asked to assign an invalid value - ignore
            }
        }

        #endregion

        /// <summary>
        /// Converts a <see cref="EncoderPulses"/> object to a EncoderPulsesDTO object,
        /// which is the type the needed when sending a request to the MTR.
        /// </summary>
        /// <returns> A <see cref="EncoderPulses"/> equivalent to the calling object values. </returns>
        public EncoderPulsesDTO ToDTO()
        {
            // The enum values are narrowed to the transfer object's widths: the pulse mode and
            // unit to a byte, the resolution to a ushort. A member above 255 in a byte-sized field
            // would lose its high bits.
            return new EncoderPulsesDTO
            {
                Resolution = (ushort)Resolution,
                UchPulseMode = (byte)UchEncoderPulseMode,
                UchUnit = (byte)UchUnit,
                UshPulseWidth = UshPulseWidth
            };
        }

        /// <summary>
        /// Compares between two <see cref="EncoderPulses"/> objects.
        /// </summary>
        /// <param name="obj1"> The first parameter to compare. </param>
        /// <param name="obj2"> The second parameter to compare. </param>
        /// <returns> If the objects are equal or not. </returns>
        public static bool Equals(EncoderPulses obj1, EncoderPulses obj2)
        {
            // Both arguments must be non-null; a null throws NullReferenceException.
            return obj1.Resolution == obj2.Resolution && 
                   obj1.UchEncoderPulseMode == obj2.UchEncoderPulseMode && 
                   obj1.UchUnit == obj2.UchUnit && 
                   obj1.UshPulseWidth == obj2.UshPulseWidth;
        }

        /// <summary>
        /// Compares between two <see cref="EncoderPulses"/> objects.
        /// </summary>
        /// <param name="obj1"> The first parameter to compare. </param>
        /// <param name="obj2"> The second parameter to compare. </param>
        /// <returns> If the objects are not equal or equal. </returns>
        public static bool NotEquals(EncoderPulses obj1, EncoderPulses obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}
